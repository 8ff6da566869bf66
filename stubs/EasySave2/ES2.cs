// Stand-in for Easy Save 2's ES2: saves and loads values to files for real. An identifier is
// "file?tag=name" or just "file"; a relative file is in Application.persistentDataPath.
//
// File format (binary, little endian, strings as .NET BinaryWriter writes them: 7-bit length and
// UTF-8 bytes): the 4 bytes "ES2S", an int32 version (1), an int32 entry count, then per entry the
// tag (string; "" for an identifier without tag), the value's type (string, e.g. "System.String" or
// "Dictionary<System.String,ItemSavingWrapper>"), an int32 payload length and the payload as
// ES2Writer wrote it with the ES2Type of the value's type (dictionaries: int32 count, then each key
// and value). Saving a tag replaces that entry and keeps the others; saving without a tag replaces
// the whole file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class ES2
{
	const string Magic = "ES2S";
	const int Version = 1;

	sealed class Entry
	{
		public string tag;
		public string typeName;
		public byte[] payload;
	}

	public static void Save<T>(T param, string identifier)
	{
		ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
		Store(identifier, Describe(typeof(T)), w => w.WriteItem(param, type));
	}

	public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string identifier)
	{
		Store(identifier, Describe(typeof(Dictionary<TKey, TValue>)), w => w.Write(param));
	}

	public static T Load<T>(string identifier)
	{
		ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
		return (T)Fetch(identifier, Describe(typeof(T)), r => r.ReadItem(type));
	}

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier)
	{
		return (Dictionary<TKey, TValue>)Fetch(identifier, Describe(typeof(Dictionary<TKey, TValue>)), r => r.ReadDictionary<TKey, TValue>());
	}

	public static bool Exists(string identifier)
	{
		string path, tag;
		Parse(identifier, out path, out tag);
		if (!File.Exists(path)) return false;
		return tag == null || ReadFile(path).Exists(e => e.tag == tag);
	}

	public static void Delete(string identifier)
	{
		string path, tag;
		Parse(identifier, out path, out tag);
		if (!File.Exists(path)) return;
		if (tag == null) { File.Delete(path); return; }
		List<Entry> entries = ReadFile(path);
		if (entries.RemoveAll(e => e.tag == tag) > 0) WriteFile(path, entries);
	}

	// identifier parts: the file's full path and the tag (null when none)
	static void Parse(string identifier, out string path, out string tag)
	{
		if (string.IsNullOrEmpty(identifier)) throw new ArgumentException("ES2: empty identifier");
		string file = identifier;
		tag = null;
		int q = identifier.IndexOf('?');
		if (q >= 0)
		{
			file = identifier.Substring(0, q);
			foreach (string part in identifier.Substring(q + 1).Split('&'))
				if (part.StartsWith("tag=", StringComparison.Ordinal)) tag = part.Substring(4);
		}
		path = Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
	}

	static string Describe(Type t)
	{
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			return "Dictionary<" + Describe(t.GetGenericArguments()[0]) + "," + Describe(t.GetGenericArguments()[1]) + ">";
		return t.FullName;
	}

	static void Store(string identifier, string typeName, Action<ES2Writer> write)
	{
		string path, tag;
		Parse(identifier, out path, out tag);
		MemoryStream payload = new MemoryStream();
		ES2Writer writer = new ES2Writer(payload);
		write(writer);
		writer.binary.Flush();
		Entry entry = new Entry { tag = tag ?? "", typeName = typeName, payload = payload.ToArray() };

		List<Entry> entries = tag != null && File.Exists(path) ? ReadFile(path) : new List<Entry>();
		int index = entries.FindIndex(e => e.tag == entry.tag);
		if (index >= 0) entries[index] = entry; else entries.Add(entry);
		WriteFile(path, entries);
	}

	static object Fetch(string identifier, string typeName, Func<ES2Reader, object> read)
	{
		string path, tag;
		Parse(identifier, out path, out tag);
		if (!File.Exists(path)) throw new FileNotFoundException("ES2: no save file " + path, path);
		Entry entry = ReadFile(path).Find(e => e.tag == (tag ?? ""));
		if (entry == null) throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + path);
		if (entry.typeName != typeName) throw new InvalidCastException("ES2: '" + entry.tag + "' in " + path + " holds " + entry.typeName + ", not " + typeName);
		return read(new ES2Reader(new MemoryStream(entry.payload)));
	}

	static List<Entry> ReadFile(string path)
	{
		List<Entry> entries = new List<Entry>();
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
		{
			if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != Magic) throw new IOException("ES2: not a save file: " + path);
			int version = reader.ReadInt32();
			if (version != Version) throw new IOException("ES2: unknown save file version " + version + ": " + path);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Entry e = new Entry();
				e.tag = reader.ReadString();
				e.typeName = reader.ReadString();
				e.payload = reader.ReadBytes(reader.ReadInt32());
				entries.Add(e);
			}
		}
		return entries;
	}

	// written beside the file first, then moved over it, so a save is never half written
	static void WriteFile(string path, List<Entry> entries)
	{
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		string temp = path + ".tmp";
		using (BinaryWriter writer = new BinaryWriter(File.Create(temp), Encoding.UTF8))
		{
			writer.Write(Encoding.ASCII.GetBytes(Magic));
			writer.Write(Version);
			writer.Write(entries.Count);
			foreach (Entry e in entries)
			{
				writer.Write(e.tag);
				writer.Write(e.typeName);
				writer.Write(e.payload.Length);
				writer.Write(e.payload);
			}
		}
		File.Move(temp, path, true);
	}
}
