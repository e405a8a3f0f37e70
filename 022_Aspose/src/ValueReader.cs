/*
 * Reads one identifier token from the current line and wraps it as a value.
 */
using System.Text;

internal static class ValueReader
{
	public static TextBase ReadValue(StreamLineReader reader, TokenCharTables tables)
	{
		int pos = reader.GetLinePosition();
		// Leaves the position on the first non-identifier byte, or at line end.
		while (reader.GetLinePosition() < reader.GetCurrentLine().Length && tables.IsIdentifierStartByte(reader.GetCurrentLine()[reader.GetLinePosition()]))
		{
			reader.SetLinePosition(reader.GetLinePosition() + 1);
		}
		string value = Encoding.ASCII.GetString(reader.GetCurrentLine(), pos, reader.GetLinePosition() - pos);
		// A token matching either decoded string goes through bool.Parse; any other token becomes
		// a TextHolder.
		if (value == StringTable.DecodeString(2109504880) || value == StringTable.DecodeString(2109504772))
			return new FlagOption(bool.Parse(value));
		return new TextHolder(value);
	}
}
