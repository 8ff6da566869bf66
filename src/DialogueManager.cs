using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lines of the speech bubbles (Dialogues table: TYPE = speaker, VALUE = line or Localization
/// key), picked at random per speaker.
/// </summary>
public class DialogueManager : Manager<DialogueManager> {

	public enum DialogueType {
		Player,
		Drummer,
		Bassist,
		Keyboardist,
		Audience
	}

	Dictionary<DialogueType, List<string>> dictionary = new Dictionary<DialogueType, List<string>>();

	// empty when the speaker has no line
	public string GetRandomDialogue(DialogueType type) {
		if(!dictionary.ContainsKey(type)) {
			return string.Empty;
		}
		return Macro.RandomFromList(dictionary[type]);
	}

	public override void Load() {
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("Dialogues")) {
			DialogueType type = (DialogueType)Enum.Parse(typeof(DialogueType), data[Constants.CSV_KEY_TYPE]);
			if(!dictionary.ContainsKey(type)) {
				dictionary[type] = new List<string>();
			}
			dictionary[type].Add(data[Constants.CSV_KEY_VALUE]);
		}
		base.Load();
	}
}
