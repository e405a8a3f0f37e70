/*
 * Keeps an indexed list of strings that is read from and written to a binary stream; GetIndex
 * returns an existing entry's position or appends the value.
 */
using System.Collections.Specialized;
using System.IO;

internal sealed class ColorScheme
{
	private readonly StringCollection strings;

	internal ColorScheme(CompatHelper compatHelper, BinaryReader reader)
	{
		strings = new StringCollection();
		StringTableIo.Read(reader, compatHelper.Options.Encoding, strings);
	}

	internal ColorScheme()
	{
		strings = new StringCollection();
		strings.Add(StringTable2.Lookup(-2076937634));
	}

	internal int Save(BinaryWriter writer)
	{
		return StringTableIo.Write(writer, strings);
	}

	internal string GetString(int index)
	{
		if (index >= 0 && index < strings.Count)
		{
			return strings[index];
		}
		// Out-of-range indexes get the same default string the parameterless constructor puts
		// first.
		return StringTable2.Lookup(-2076937634);
	}

	internal int GetIndex(string value)
	{
		int num = strings.IndexOf(value);
		if (num < 0)
		{
			num = Add(value);
		}
		return num;
	}

	internal int Add(string value)
	{
		strings.Add(value);
		return strings.Count - 1;
	}
}
