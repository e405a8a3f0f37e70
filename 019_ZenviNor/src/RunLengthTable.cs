/// <summary>
/// Maps an index to a byte, either directly from runTable (mode 0) or, in mode 3, by scanning run
/// entries. The last run found is cached in three public fields, so repeat lookups inside it skip
/// the scan. Any other mode returns 0.
/// </summary>
internal sealed class RunLengthTable
{
	private byte[] runTable;

	private byte encodingMode;

	public uint runStart;

	public uint runLength;

	public byte runValue;

	public byte[] GetRunTable()
	{
		return runTable;
	}

	public void SetRunTable(byte[] value)
	{
		runTable = value;
	}

	public byte GetEncodingMode()
	{
		return encodingMode;
	}

	public void SetEncodingMode(byte value)
	{
		encodingMode = value;
	}

	public byte LookupRun(int index)
	{
		byte result = 0;
		int position = 0;
		switch (encodingMode)
		{
		case 0:
			result = runTable[index];
			break;
		case 3:
			// The unsigned compare also rejects an index below runStart; runLength starts at 0, so
			// the first lookup always scans.
			if ((uint)(index - runStart) < runLength)
			{
				result = runValue;
				break;
			}
			int length = runTable.Length;
			byte value = 0;
			uint start = 0u;
			// Skips two header bytes; each entry is a value byte, then a big-endian 16-bit end
			// index. Entries (5,16),(7,32) give index 20 the value 7 and cache the run 16 to 32.
			position += 2;
			do
			{
				if (index < start)
				{
					break;
				}
				value = runTable[position];
				position++;
				uint end = (uint)((runTable[position] << 8) | runTable[position + 1]);
				position += 2;
				if (index < end)
				{
					result = value;
					runStart = start;
					runLength = end - start;
					runValue = value;
					break;
				}
				start = end;
			}
			while (position < length);
			break;
		}
		return result;
	}
}
