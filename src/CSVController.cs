// System.IO for reading and writing files
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CSVController : Singleton<CSVController> {

	public int foundFileCount = 0;

	// read csv file. returns array of dictionaries
	public Dictionary<string, string>[] ReadCSVFile( string file ) {

		// load file

		string fileContent;

		// A CSV in persistent data storage takes priority over the copy bundled under
		// Resources/Files, and foundFileCount counts only the persistent-file hits.
		string path = Application.persistentDataPath + "/" + file + ".csv";
		if( File.Exists(path) ) {
			fileContent = File.ReadAllText(path);
			foundFileCount++;
		}
		else {
			TextAsset csvFile = Resources.Load<TextAsset>("Files/" + file);

			if( csvFile == null ) { // check for missing files
				Debug.LogError(	this.name + ": Failed to load file: " + file );
			}
			fileContent = csvFile.text;
		}

		// PARSED OUR CSV FILE - START

		string[] lines = fileContent.TrimEnd().Split("\n"[0]);
		// The first line gives the column keys, and every later line becomes one dictionary, so
		// the result has one entry fewer than the line count.
		string[] keys = lines[0].Trim().Split(","[0]);

		Dictionary<string, string>[] dictionaryArray = new Dictionary<string, string>[lines.Length-1];

		// loop through line
		for( int i = 1; i < lines.Length; i++ ) {

			string lineInsertedDelims = string.Empty;
			// Commas inside double quotes are kept, and all other commas become '|' so the later
			// split yields one value per column; for a,"b,c",d this builds a|"b,c"|d, which splits
			// into a, "b,c" and d.
			bool isInQuotes = false; // track if first halve of "" or second

			string line = lines[i];

			// manually go through characters in string
			// then delimit values in quotes (contains commas, so breaks our csv)
			for( int lineIndex = 0; lineIndex < line.Length; lineIndex ++ ) {
				char currentChar = line[lineIndex];

				if( currentChar == '"' ) { 	// its a quote
					// Each quote flips the state, so an escaped pair "" flips it twice and leaves
					// the state unchanged.
					isInQuotes = !isInQuotes;	// flag as in/out of quotes
				}

				// if its a comma, check if in quotes
				if( currentChar == ',' && !isInQuotes ) {
					lineInsertedDelims += "|"; // use this char flag for delim
				}
				else { // all other chars leave as is
					lineInsertedDelims += currentChar;
				}
			}

			lines[i] = lineInsertedDelims;

			// split line by delim
			string[] vals = lines[i].Trim().Split("|"[0]);

			// grab values from csv and save as dictionary
			Dictionary<string, string> dict = new Dictionary<string, string>();
			for(int j = 0; j < keys.Length; j++){
				// remove dangling keys
				string currentKey = keys[j].Trim();
				// Keys that trim to empty, such as one left by a trailing comma in the header, get
				// no entry. Values are taken by the same column position j, so each row must have
				// at least as many values as there are keys.
				if( currentKey == null || currentKey == string.Empty ) {
					// dont add this dictionary key
				}
				else {
					// Every double quote is removed, including any inside the value, and the value
					// itself is not trimmed.
					dict[currentKey] = vals[j].Replace("\"", "");
				}
			}

			// grab dict & add to dictionary
			dictionaryArray[i-1] = dict;
		}

		return dictionaryArray;

		// PARSED OUR CSV FILE - END
	}
}
