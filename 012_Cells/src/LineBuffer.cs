/*
 * Collects non-empty strings in insertion order and joins them with a newline after each one. Null
 * and empty inputs are dropped. GetEntries returns the live list, so changes made through it
 * affect ToText.
 */
using System.Collections;
using System.Text;

internal sealed class LineBuffer
{
	private ArrayList entries = new ArrayList();

	internal void AddEntry(string a)
	{
		if (a != null && a.Length > 0)
		{
			entries.Add(a);
		}
	}

	internal ArrayList GetEntries() => entries;

	internal string ToText()
	{
		StringBuilder stringBuilder = new StringBuilder(100);
		for (int i = 0; i < entries.Count; i++)
		{
			string value = (string)entries[i];
			// Entries "a" and "b" give "a\nb\n", and an empty buffer gives an empty string.
			stringBuilder.Append(value).Append('\n');
		}
		return stringBuilder.ToString();
	}
}
