/*
 * Parses a header of fixed-width text lines into a row of strings. Lines flagged by byte 83 at
 * index 72 are joined, using the first 72 characters of each, into the row's first entry. The
 * following lines marked 'G' at that index are concatenated into one text, and from it the
 * parameter delimiter, the record delimiter, each later field and then the leftover text are added
 * to the row in that order. Any exception ends the parse with false.
 */
using System;
using System.Collections.Generic;

internal abstract class RecordReaderBase2 : RecordReaderBase3
{
	protected override bool __n1daba226782ce9b32c88993a()
	{
		List<string> list = new List<string>();
		string text = string.Empty;
		bool flag = false;
		StringList stringList = new StringList();
		Row = stringList;
		flag = ReadStartSection(list, flag, stringList);
		try
		{
			if (flag && (text = ReadGlobalSection(text)) != null)
			{
				text = ReadParameterDelimiter(text, stringList);
				ReadRecordDelimiter(ref text, stringList);
				ReadFields(ref text, stringList);
				AddRemainder(text, stringList);
				return true;
			}
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
		}
		return false;
	}

	private string ReadFields(ref string source, StringList row)
	{
		string text = null;
		// Counting starts at 3 because the two delimiters take the first two positions; the count
		// rises after each read, so a failure on the first field reports 3.
		int num = 3;
		try
		{
			while (true)
			{
				text = TextUtilities.ReadField(ref source, Record);
				if (text != null)
				{
					row.AddItem(text);
				}
				num++;
				if (text == null)
				{
					break;
				}
			}
		}
		catch (System.FormatException innerException)
		{
			throw new System.FormatException(string.Format(ResourceStrings2.GetString(-923465814), num), innerException);
		}
		return text;
	}

	private static void AddRemainder(string text, StringList row)
	{
		row.AddItem(text);
	}

	private string ReadRecordDelimiter(ref string source, StringList row)
	{
		string text = TextUtilities.ReadField(ref source, Record);
		if (text.Length == 0)
		{
			Record.ewtx(';');
		}
		else
		{
			if (text.Length != 1)
			{
				throw new System.FormatException(ResourceStrings2.GetString(-923465980));
			}
			Record.ewtx(text[0]);
		}
		row.AddItem(Record.__n06ad5993ea7fc68e1e7d560a().ToString());
		return text;
	}

	private string ReadParameterDelimiter(string source, StringList row)
	{
		if (source[0] == ',')
		{
			Record.ewty(',');
			source = source.Substring(1);
		}
		else
		{
			// The delimiter is taken from index 2 and four characters are dropped: for "1H;,rest"
			// the delimiter is ';' and Substring(4) leaves "rest".
			if (source[0] != '1')
			{
				throw new System.FormatException(ResourceStrings2.GetString(-923461502));
			}
			Record.ewty(source[2]);
			source = source.Substring(4);
		}
		row.AddItem(Record.__n0090228ef9ec8e89387730c6().ToString());
		return source;
	}

	private string ReadGlobalSection(string text)
	{
		while (Key[72] == 'G')
		{
			text += Key.Substring(0, 72);
			Key = RecordSource.__na4dfd389ff82c8cf2e3717e4();
			if (Key.Length < 72)
			{
				return null;
			}
		}
		return text;
	}

	private bool ReadStartSection(List<string> lines, bool done, StringList row)
	{
		do
		{
			long position = RecordSource.__n6ade0914a21fe54d48a5a51f();
			byte[] array = RecordSource.__n9f61fa2b788abda5d77cc3a7(73);
			// Peeking at 73 bytes and then seeking back leaves the stream at the start of the
			// line, so the line read next still begins at column 0.
			RecordSource.__ndd8885ee1539595ab379a799(position);
			if (array == null || array.Length < 73)
			{
				return false;
			}
			if (array[72] == 83)
			{
				Key = RecordSource.__na4dfd389ff82c8cf2e3717e4();
				if (Key.Length < 72)
				{
					return false;
				}
				lines.Add(Key.Substring(0, 72));
			}
			else
			{
				Key = RecordSource.__na4dfd389ff82c8cf2e3717e4();
				done = true;
			}
		}
		while (!done);
		row.AddItem(TextUtilities.JoinLines(lines));
		return done;
	}
}
