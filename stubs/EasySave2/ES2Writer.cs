// Stand-in for Easy Save 2's ES2Writer: writes values into one entry of a save file (binary, little
// endian). Strings carry a flag for null, arrays and dictionaries their count (-1 for null), and
// every element goes through the ES2Type of its type.
using System.Collections.Generic;
using System.IO;

public sealed class ES2Writer
{
	internal readonly BinaryWriter binary;

	internal ES2Writer(Stream stream) { binary = new BinaryWriter(stream); }

	public void Write(byte param) { binary.Write(param); }
	public void Write(int param) { binary.Write(param); }
	public void Write(string param)
	{
		binary.Write(param != null);
		if (param != null) binary.Write(param);
	}

	public void Write<T>(T[] param)
	{
		if (param == null) { binary.Write(-1); return; }
		ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
		binary.Write(param.Length);
		foreach (T item in param) WriteItem(item, type);
	}

	public void Write<TKey, TValue>(Dictionary<TKey, TValue> param)
	{
		if (param == null) { binary.Write(-1); return; }
		ES2Type keyType = ES2TypeManager.GetES2Type(typeof(TKey));
		ES2Type valueType = ES2TypeManager.GetES2Type(typeof(TValue));
		binary.Write(param.Count);
		foreach (KeyValuePair<TKey, TValue> pair in param)
		{
			WriteItem(pair.Key, keyType);
			WriteItem(pair.Value, valueType);
		}
	}

	// one value of a reference type is preceded by a flag for null
	internal void WriteItem(object item, ES2Type type)
	{
		if (!type.type.IsValueType && type.type != typeof(string))
		{
			binary.Write(item != null);
			if (item == null) return;
		}
		type.Write(item, this);
	}
}
