/*
 * Lets the save system write and read an ItemSavingWrapper as a single string-to-string
 * dictionary. Read(reader) builds a fresh wrapper and fills it through Read(reader, c), so both
 * read paths share one decoding step.
 */
using System.Collections.Generic;
using UnityEngine;


public class ES2UserType_ItemSavingWrapper : ES2Type
{
	public ES2UserType_ItemSavingWrapper() : base(typeof(ItemSavingWrapper)) {}

	public override void Write(object obj, ES2Writer writer)
	{
		ItemSavingWrapper instance = (ItemSavingWrapper)obj;
		// A null dictionary is replaced before writing, so the stream always holds a dictionary
		// and the caller's instance is left holding an empty one.
		if(instance.items == null)
		    instance.items = new Dictionary<string,string>();

		writer.Write(instance.items);
		

	}

	public override object Read(ES2Reader reader)
	{
		ItemSavingWrapper instance = new ItemSavingWrapper();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (ItemSavingWrapper)c;
		Dictionary<string,string> items = reader.ReadDictionary<string,string>();
		instance.items = items;
	}
}
