// Stand-in for NGUI's Localization: the table Resources/Localization.csv, read through
// Resources.Load<TextAsset>("Localization"). Its first row is "KEY,<language>,<language>...", each
// further row a key and its text per language (fields may be quoted, with commas, doubled quotes
// and line breaks inside). `language` selects a column; setting it remembers the choice in
// PlayerPrefs "Language", then calls onLocalize and sends OnLocalize under every UIRoot. Get answers
// the text in the current language (the first language's when that cell is empty), or the key
// itself when the table has no such key.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	/// <summary>Called after the language changes.</summary>
	public static OnLocalizeNotification onLocalize;

	const string LanguageKey = "Language";

	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = new string[0];
	static string mLanguage;
	static int mLanguageIndex = -1;
	static bool mLoaded;

	/// <summary>Key to its texts, one per language (in the order of knownLanguages).</summary>
	public static Dictionary<string, string[]> dictionary
	{
		get { Load(); return mDictionary; }
		set
		{
			mLoaded = true;
			mDictionary = value ?? new Dictionary<string, string[]>();
		}
	}

	/// <summary>The languages of the table, in column order.</summary>
	public static string[] knownLanguages
	{
		get { Load(); return mLanguages; }
	}

	/// <summary>The current language: the one saved in PlayerPrefs, else the table's first.</summary>
	public static string language
	{
		get { Load(); return mLanguage; }
		set
		{
			Load();
			if (string.IsNullOrEmpty(value) || value == mLanguage) return;
			int index = System.Array.IndexOf(mLanguages, value);
			if (index < 0)
			{
				Debug.LogWarning("Localization: unknown language '" + value + "'");
				return;
			}
			mLanguage = value;
			mLanguageIndex = index;
			PlayerPrefs.SetString(LanguageKey, value);
			if (onLocalize != null) onLocalize();
			UIRoot.Broadcast("OnLocalize");
		}
	}

	/// <summary>The text of the key in the current language, or the key when there is none.</summary>
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return key;
		Load();
		string[] values;
		if (mDictionary.TryGetValue(key, out values) && values.Length > 0)
		{
			string s = mLanguageIndex >= 0 && mLanguageIndex < values.Length ? values[mLanguageIndex] : null;
			if (string.IsNullOrEmpty(s)) s = values[0];
			return s;
		}
		return key;
	}

	/// <summary>Forgets the loaded table and language (the stand-in reads them again on next use).</summary>
	public static void Reload()
	{
		mLoaded = false;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		mLanguage = null;
		mLanguageIndex = -1;
	}

	static void Load()
	{
		if (mLoaded) return;
		mLoaded = true;
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset != null) LoadCSV(asset.text);

		string saved = PlayerPrefs.GetString(LanguageKey, "");
		int index = System.Array.IndexOf(mLanguages, saved);
		if (index < 0) index = 0;
		mLanguageIndex = mLanguages.Length > 0 ? index : -1;
		mLanguage = mLanguages.Length > 0 ? mLanguages[index] : (string.IsNullOrEmpty(saved) ? "English" : saved);
	}

	static void LoadCSV(string text)
	{
		List<List<string>> rows = ParseCSV(text);
		if (rows.Count == 0) return;
		List<string> header = rows[0];
		mLanguages = header.Count > 1 ? header.GetRange(1, header.Count - 1).ToArray() : new string[0];
		for (int i = 1; i < rows.Count; ++i)
		{
			List<string> row = rows[i];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			string[] values = new string[mLanguages.Length];
			for (int j = 0; j < values.Length; ++j) values[j] = j + 1 < row.Count ? row[j + 1] : "";
			mDictionary[row[0]] = values;
		}
	}

	// rows of fields; a quoted field may hold commas, line breaks and doubled quotes
	static List<List<string>> ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, rowHasData = false;
		int i = 0;
		if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
		for (; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
					else quoted = false;
				}
				else field.Append(c);
				continue;
			}
			if (c == '"') { quoted = true; rowHasData = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; rowHasData = true; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				if (rowHasData || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
				row = new List<string>();
				field.Length = 0;
				rowHasData = false;
			}
			else { field.Append(c); rowHasData = true; }
		}
		if (rowHasData || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}
}
