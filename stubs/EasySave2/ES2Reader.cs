// Stand-in for Easy Save 2's ES2Reader: reads the values of one entry of a save file, in the
// layout ES2Writer wrote them.
using System.Collections.Generic;
using System.IO;

public sealed class ES2Reader
{
	internal readonly BinaryReader binary;

	internal ES2Reader(Stream stream) { binary = new BinaryReader(stream); }

	public byte Read_byte() { return binary.ReadByte(); }
	public int Read_int() { return binary.ReadInt32(); }
	public string Read_string() { return binary.ReadBoolean() ? binary.ReadString() : null; }

	public T[] ReadArray<T>(ES2Type type)
	{
		int count = binary.ReadInt32();
		if (count < 0) return null;
		T[] result = new T[count];
		for (int i = 0; i < count; i++) result[i] = (T)ReadItem(type);
		return result;
	}

	public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>()
	{
		int count = binary.ReadInt32();
		if (count < 0) return null;
		ES2Type keyType = ES2TypeManager.GetES2Type(typeof(TKey));
		ES2Type valueType = ES2TypeManager.GetES2Type(typeof(TValue));
		Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
		for (int i = 0; i < count; i++)
		{
			TKey k = (TKey)ReadItem(keyType);
			result[k] = (TValue)ReadItem(valueType);
		}
		return result;
	}

	internal object ReadItem(ES2Type type)
	{
		if (!type.type.IsValueType && type.type != typeof(string) && !binary.ReadBoolean()) return null;
		return type.Read(this);
	}
}
