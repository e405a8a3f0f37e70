/*
 * Reads key and value pairs through ObjectParser until the current character is '>', then requires
 * the two-character marker '>>' and steps past it.
 */
using System.Collections.Generic;

internal static class PairListParser
{
	public static NamedChildren ParsePairs(StreamLineReader reader, TokenCharTables tables)
	{
		reader.SetLinePosition(reader.GetLinePosition() + 1);
		List<string> names = new List<string>();
		List<TextBase> values = new List<TextBase>();
		while (true)
		{
			tables.SkipWhitespaceBuffered(reader);
			// When the line is missing or the position is at or past its last character, the next
			// line is loaded so the marker check below reads a real character.
			if (reader.GetCurrentLine() == null || reader.GetLinePosition() >= reader.GetCurrentLine().Length - 1)
			{
				reader.ReadLine();
				tables.SkipWhitespaceBuffered(reader);
			}
			if (reader.GetCurrentLine()[reader.GetLinePosition()] == 62)
			{
				break;
			}
			TextBase parsed = ObjectParser.ParseObject(reader, tables);
			// Keys must parse as a StringValueHolder; any other result, including null, stops
			// parsing with the type name in the message.
			StringValueHolder key = parsed as StringValueHolder;
			if (key == null)
			{
				throw new ImageDecodeException(StringTable.DecodeString(2109489462) + ((parsed != null) ? parsed.GetType().Name : null) + StringTable.DecodeString(2109499737));
			}
			TextBase value = ObjectParser.ParseObject(reader, tables);
			if (value == null)
			{
				throw new ImageDecodeException(StringTable.DecodeString(2109489485) + key.GetText() + StringTable.DecodeString(2109489511));
			}
			// Names and values stay in parse order and duplicates are kept; the two lists grow
			// together so their indexes line up.
			names.Add(key.GetText());
			values.Add(value);
		}
		if (!IsClosingMarker(reader))
		{
			throw new ImageDecodeException(StringTable.DecodeString(2109489290));
		}
		reader.Advance();
		reader.Advance();
		return new NamedChildren(names, values);
	}

	private static bool IsClosingMarker(StreamLineReader reader)
	{
		return reader.GetCurrentLine().Length >= reader.GetLinePosition() + 2 && reader.GetCurrentLine()[reader.GetLinePosition()] == 62 && reader.GetCurrentLine()[reader.GetLinePosition() + 1] == 62;
	}
}
