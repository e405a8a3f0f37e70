/*
 * Parses a bracketed array from line-based input: it skips whitespace, reads a new line whenever
 * the current one is used up, and hands each element to ObjectParser.ParseObject until it meets
 * ']', returning the elements in order as an ArrayObject.
 */
using System.Collections.Generic;

internal static class ArrayParser
{
	public static ArrayObject ParseArray(StreamLineReader reader, TokenCharTables tables, bool isPositioned)
	{
		// A caller that has not already stepped past the opening character gets it skipped here.
		if (!isPositioned)
		{
			reader.SetLinePosition(reader.GetLinePosition() + 1);
		}
		List<TextBase> list = new List<TextBase>();
		TextBase item = null;
		while (true)
		{
			tables.SkipWhitespaceBuffered(reader);
			if (reader.GetCurrentLine() == null || reader.GetLinePosition() >= reader.GetCurrentLine().Length)
			{
				// If the input ends before ']' is found, an AiParseException is thrown.
				if (reader.ReadLine() == 0L)
				{
					throw new AiParseException(StringTable.DecodeString(2109489662));
				}
				tables.SkipWhitespaceBuffered(reader);
			}
			// 93 is ']'. Input of "[]" therefore yields an empty list.
			if (reader.GetCurrentLine()[reader.GetLinePosition()] == 93)
			{
				break;
			}
			item = ObjectParser.ParseObject(reader, tables);
			list.Add(item);
		}
		reader.Advance();
		return new ArrayObject(list);
	}
}
