using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One row of a string table.
/// </summary>
[Serializable]
public class StringData
{
	public int Code;
	public string Text;
}

/// <summary>
/// Reads Strings/String_, FacilityString_ and NameString_ followed by the SystemLanguage name of
/// nLangIndex, loading each table on first use. An id the language lacks is read from English, and
/// an id English lacks comes back as "#id".
/// </summary>
public class StringMgr : Manager<StringMgr> {

	public int nLangIndex;	// SystemLanguage, 0 = not set yet (English)

	Dictionary<string, Dictionary<int, string>> tables = new Dictionary<string, Dictionary<int, string>>();

	public string GetString(int id) {
		return Find("Strings/String_", id);
	}

	/// <summary>
	/// A facility's name at its code, its description at code + 1000.
	/// </summary>
	public string GetFString(int code) {
		return Find("Strings/FacilityString_", code);
	}

	public string GetName(int character) {
		return Find("Strings/NameString_", character);
	}

	string Find(string table, int id) {
		string lang = nLangIndex == 0 ? "English" : ((SystemLanguage)nLangIndex).ToString();
		string text;
		if(GetTable(table + lang).TryGetValue(id, out text) || GetTable(table + "English").TryGetValue(id, out text)) {
			return text;
		}
		return "#" + id;
	}

	Dictionary<int, string> GetTable(string name) {
		Dictionary<int, string> table;
		if(!tables.TryGetValue(name, out table)) {
			table = new Dictionary<int, string>();
			if(Resources.Load(name) != null) {
				foreach(StringData data in new Loader<StringData>().Load(name)) {
					table[data.Code] = data.Text;
				}
			}
			tables[name] = table;
		}
		return table;
	}
}
