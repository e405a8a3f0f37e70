/*
 * Keeps key-to-text entries parsed from "key { value }" blocks, and collects the values of entries
 * whose selectors match words of a given text.
 */
using System.Collections.Generic;

[Configuration(FormatKind.Enabled)]
internal sealed class LocalizedTextTable
{
	[Serialized]
	internal Dictionary<string, string> entries = new Dictionary<string, string>();

	public LocalizedTextTable()
	{
	}

	internal void ParseEntries(string text)
	{
		// Splitting "a { x } b { y }" on '}' gives "a { x ", " b { y " and a trailing empty block;
		// the empty block has no '{' and is skipped. The first value for each trimmed key is kept.
		foreach (string block in text.Split(new char[] { '}' }))
		{
			string[] parts = block.Split(new char[] { '{' });
			if (parts.Length > 1 && !entries.ContainsKey(parts[0].Trim()))
			{
				entries.Add(parts[0].Trim(), parts[1].Trim());
			}
		}
	}

	internal string FindMatchingValues(string text)
	{
		string[] words = text.Split(new char[] { ' ' });
		string result = string.Empty;
		// A value is appended, with a separator, once per matching word and selector pair, so it
		// can repeat.
		foreach (KeyValuePair<string, string> entry in entries)
		{
			string key = entry.Key;
			string[] selectors = key.Split(new char[] { ',' });
			if (key.StartsWith(StringTable.GetString(1522932884)))
			{
				foreach (string word in words)
				{
					string expected = string.Format(StringTable.GetString(1522560892), word.Trim());
					foreach (string selector in selectors)
					{
						if (selector.Replace(StringTable.GetString(1522929999), string.Empty).Trim() == expected)
						{
							result = result + entry.Value + StringTable.GetString(1522883709);
						}
					}
				}
			}
		}
		return result;
	}
}
