/*
 * Decodes a symbol table from one of three encodings and keeps the exact encoded bytes, so WriteTo
 * can copy them out unchanged. Entry 0 is always 0; the remaining entries come either from a plain
 * list or from runs of consecutive values.
 */
using System;

internal sealed class RunLengthTable
{
	private IndexedList<int> symbols;

	private byte[] data;

	private RunLengthTable()
	{
	}

	public static RunLengthTable ReadTable(BinaryReader2 reader, int count)
	{
		RunLengthTable table = new RunLengthTable();
		table.symbols = new IndexedList<int>(count);
		table.symbols.afbf(0, 0);
		// After decoding, the stream is rewound and the same span is read again as raw bytes, so
		// the length the decoder returns must match what it consumed.
		long position = reader.bump().Position;
		int length = ReadEncoded(reader, count, table);
		reader.bump().Position = position;
		table.data = reader.bumk(length);
		return table;
	}

	private static int ReadEncoded(BinaryReader2 reader, int count, RunLengthTable table)
	{
		// The format byte is 0 for plain, 1 for runs with short lengths and 2 for runs with long
		// lengths; any other value throws.
		return reader.bumk() switch
		{
			0 => ReadPlain(reader, count, table), 
			1 => ReadRuns(reader, count, true, table), 
			2 => ReadRuns(reader, count, false, table), 
			_ => throw new InvalidOperationException("Could not read table encoding."), 
		};
	}

	private static int ReadPlain(BinaryReader2 reader, int count, RunLengthTable table)
	{
		for (int i = 1; i < count; i++)
		{
			table.GetSymbols().afbf(i, reader.bumm());
		}
		// The length is one unit for the format plus two per entry after the first, so a count of
		// 5 gives 9.
		return 1 + 2 * (count - 1);
	}

	private static int ReadRuns(BinaryReader2 reader, int count, bool shortRuns, RunLengthTable table)
	{
		int length = 1;
		int index = 1;
		while (index < count)
		{
			int start = reader.bumm();
			int runLength = (shortRuns ? reader.bumk() : reader.buml());
			int offset = 0;
			while (true)
			{
				// A run covers runLength+1 values counting up from start, so start 10 with
				// runLength 2 writes 10, 11 and 12.
				if (offset <= runLength)
				{
					table.symbols.afbf(index++, start + offset);
					offset++;
					continue;
				}
				break;
			}
			// Each run costs two units for its start plus one or two units for its length.
			length += 2 + (shortRuns ? 1 : 2);
		}
		return length;
	}

	public void WriteTo(BinaryWriter3 writer)
	{
		writer.cnty(data);
	}

	public int GetLength()
	{
		return data.Length;
	}

	public IndexedList<int> GetSymbols()
	{
		return symbols;
	}
}
