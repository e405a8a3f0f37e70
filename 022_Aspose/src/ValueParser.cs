/*
 * Reads one value from the current line of a StreamLineReader, starting at its position and
 * leaving the position after what it consumed. A run of numeric bytes that ends at a separator or
 * the line end is parsed as a real if it contains a dot, or as an integer otherwise. It must match
 * the corresponding pattern and parse under the invariant culture. A run that reaches any other
 * byte, or fails either check, is returned as raw bytes.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

internal static class ValueParser
{
	private static readonly Regex IntegerPattern = new Regex(StringTable.DecodeString(2109489366));
	private static readonly Regex RealPattern = new Regex(StringTable.DecodeString(2109489350));

	public static TextBase Parse(StreamLineReader reader, TokenCharTables tables)
	{
		// A missing reader or line gives null.
		if (reader == null || reader.GetCurrentLine() == null)
		{
			return null;
		}
		int start = reader.GetLinePosition();
		ValueParser.SkipNumericBytes(reader, tables);
		// A numeric run followed by a non-separator, such as digits then a letter, is read on to
		// the next separator and kept as raw bytes.
		if (ValueParser.IsAtNonSeparator(reader, tables))
		{
			return ValueParser.ReadToken(reader, tables, start);
		}
		string text = ValueParser.GetText(reader, start);
		// Empty text means no numeric byte was at the position, for example when it sits on a
		// separator, so null is returned.
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		return ValueParser.ParseNumber(text, start, reader);
	}

	private static void SkipNumericBytes(StreamLineReader reader, TokenCharTables tables)
	{
		while (reader.GetLinePosition() < reader.GetCurrentLine().Length && tables.IsNumericByte(reader.GetCurrentLine()[reader.GetLinePosition()]))
		{
			reader.SetLinePosition(reader.GetLinePosition() + 1);
		}
	}

	private static bool IsAtNonSeparator(StreamLineReader reader, TokenCharTables tables)
	{
		return reader.GetLinePosition() < reader.GetCurrentLine().Length && !tables.IsSeparatorByte(reader.GetCurrentLine()[reader.GetLinePosition()]);
	}

	private static TextBase ReadToken(StreamLineReader reader, TokenCharTables tables, int start)
	{
		while (reader.GetLinePosition() < reader.GetCurrentLine().Length && !tables.IsSeparatorByte(reader.GetCurrentLine()[reader.GetLinePosition()]))
		{
			reader.SetLinePosition(reader.GetLinePosition() + 1);
		}
		return ValueParser.CreateTokenBytes(reader, start);
	}

	private static string GetText(StreamLineReader reader, int start)
	{
		return Encoding.ASCII.GetString(reader.GetCurrentLine(), start, reader.GetLinePosition() - start);
	}

	private static TextBase ParseNumber(string text, int start, StreamLineReader reader)
	{
		if (text.IndexOf('.') >= 0)
		{
			if (ValueParser.RealPattern.IsMatch(text))
			{
				double realValue;
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out realValue))
				{
					return new NumericValue3(realValue);
				}
				return ValueParser.CreateTokenBytes(reader, start);
			}
			else
			{
				return ValueParser.CreateTokenBytes(reader, start);
			}
		}
		else
		{
			if (ValueParser.IntegerPattern.IsMatch(text))
			{
				int integerValue;
				// A run the pattern accepts but int cannot hold falls back to raw bytes.
				if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integerValue))
				{
					return new ColorSpaceType2(integerValue);
				}
				return ValueParser.CreateTokenBytes(reader, start);
			}
			else
			{
				return ValueParser.CreateTokenBytes(reader, start);
			}
		}
	}

	private static UnicodeBytes CreateTokenBytes(StreamLineReader reader, int start)
	{
		// Copies the bytes from start to the current position, so the position must not move
		// between the scan and this call.
		byte[] bytes = new byte[reader.GetLinePosition() - start];
		Array.Copy(reader.GetCurrentLine(), start, bytes, 0, bytes.Length);
		return new UnicodeBytes(bytes);
	}
}
