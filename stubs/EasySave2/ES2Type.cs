// Stand-in for Easy Save 2's ES2Type: how one type is written to and read from a save file. Like
// ES2's init, the stand-in finds every ES2Type subclass in the loaded assemblies (the game's own
// ES2UserType_* and ES2_* classes included) by reflection and uses it for its type.
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class ES2Type
{
	public Type type;
	public byte key;

	public ES2Type(Type type) { this.type = type; }

	public abstract void Write(object data, ES2Writer writer);
	public abstract object Read(ES2Reader reader);

	// loads into an existing object (only types that override it support this)
	public virtual void Read(ES2Reader reader, object obj)
	{
		throw new NotSupportedException("ES2: " + GetType().Name + " cannot load into an existing object");
	}
}

public sealed class ES2_float : ES2Type
{
	public ES2_float() : base(typeof(float)) { key = 3; }
	public override void Write(object data, ES2Writer writer) { writer.binary.Write((float)data); }
	public override object Read(ES2Reader reader) { return reader.binary.ReadSingle(); }
}

sealed class ES2_string : ES2Type
{
	public ES2_string() : base(typeof(string)) { key = 1; }
	public override void Write(object data, ES2Writer writer) { writer.Write((string)data); }
	public override object Read(ES2Reader reader) { return reader.Read_string(); }
}

sealed class ES2_int : ES2Type
{
	public ES2_int() : base(typeof(int)) { key = 2; }
	public override void Write(object data, ES2Writer writer) { writer.Write((int)data); }
	public override object Read(ES2Reader reader) { return reader.Read_int(); }
}

sealed class ES2_byte : ES2Type
{
	public ES2_byte() : base(typeof(byte)) { key = 4; }
	public override void Write(object data, ES2Writer writer) { writer.Write((byte)data); }
	public override object Read(ES2Reader reader) { return reader.Read_byte(); }
}

// the ES2Type of each type, from every ES2Type subclass of the loaded assemblies
static class ES2TypeManager
{
	static readonly Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();
	static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

	public static ES2Type GetES2Type(Type type)
	{
		ES2Type found;
		lock (types)
		{
			if (types.TryGetValue(type, out found)) return found;
			Scan();
			if (types.TryGetValue(type, out found)) return found;
		}
		throw new NotSupportedException("ES2: no ES2Type for " + type.FullName + " (add an ES2UserType for it)");
	}

	static void Scan()
	{
		Assembly own = typeof(ES2Type).Assembly;
		string ownName = own.GetName().Name;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (!scanned.Add(assembly)) continue;
			// only this assembly and those built against it can hold ES2Types
			if (assembly != own && !Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == ownName)) continue;
			Type[] all;
			try { all = assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
			foreach (Type t in all)
			{
				if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(ES2Type).IsAssignableFrom(t)) continue;
				if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) continue;
				ES2Type es2Type = (ES2Type)Activator.CreateInstance(t, true);
				// the game's own types win over the stand-in's built-in ones
				ES2Type existing;
				if (es2Type.type == null) continue;
				if (types.TryGetValue(es2Type.type, out existing) && existing.GetType().Assembly != typeof(ES2Type).Assembly) continue;
				types[es2Type.type] = es2Type;
			}
		}
	}
}
