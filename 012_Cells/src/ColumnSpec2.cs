/*
 * Holds a column's index, name and comma-separated raw values, parsing the values lazily into a
 * cached list that is thrown away whenever the raw text changes.
 */
using System.Collections;

internal sealed class ColumnSpec2
{
	private int index;

	private string name;

	private string rawValues;

	private ArrayList parsedValues;

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal string GetRawValues()
	{
		return rawValues;
	}

	internal void SetRawValues(string value)
	{
		rawValues = value;
		// Dropping the cache makes the next GetParsedValues reparse the new text.
		parsedValues = null;
	}

	internal ArrayList GetParsedValues()
	{
		if (parsedValues == null)
		{
			parsedValues = new ArrayList();
			string[] array = rawValues.Split(',');
			// The loop starts at 1, so the first field is skipped; for example "a,b,c" yields two
			// parsed entries.
			for (int i = 1; i < array.Length; i++)
			{
				ArrayList value = ListParser.Parse(array[i]);
				parsedValues.Add(value);
			}
		}
		return parsedValues;
	}
}
