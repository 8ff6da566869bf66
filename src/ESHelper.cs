using UnityEngine;
using System.Collections.Generic;

// the save: one Easy Save file in persistentDataPath, one tag per key
public static class ESHelper {

	const string SAVE_FILE = "SaveData.es2";

	static string Identifier( string key ) {
		return SAVE_FILE + "?tag=" + key;
	}

	static bool Exists( string key ) {
		return !string.IsNullOrEmpty(key) && ES2.Exists(Identifier(key));
	}

	// single values
	public static void SaveValue( string key, string value ) {
		ES2.Save<string>(value, Identifier(key));
	}

	// null when nothing is saved under the key
	public static string ReadValue( string key ) {
		if( !Exists(key) ) {
			return null;
		}
		return ES2.Load<string>(Identifier(key));
	}

	public static void DeleteValue( string key ) {
		if( Exists(key) ) {
			ES2.Delete(Identifier(key));
		}
	}

	// wipes the whole save
	public static void DeleteAll() {
		ES2.Delete(SAVE_FILE);
	}

	// the values of a manager
	public static void SaveManagerValues( string key, Dictionary<string, string> values ) {
		ES2.Save(values, Identifier(key));
	}

	// null when nothing is saved under the key
	public static Dictionary<string, string> ReadManagerValues( string key ) {
		if( !Exists(key) ) {
			return null;
		}
		return ES2.LoadDictionary<string, string>(Identifier(key));
	}

	// the saved items of an item manager, by item name
	public static void SaveItemManagerValues( string key, Dictionary<string, ItemSavingWrapper> values ) {
		ES2.Save(values, Identifier(key));
	}

	// null when nothing is saved under the key
	public static Dictionary<string, ItemSavingWrapper> ReadItemManagerValues( string key ) {
		if( !Exists(key) ) {
			return null;
		}
		return ES2.LoadDictionary<string, ItemSavingWrapper>(Identifier(key));
	}

}
