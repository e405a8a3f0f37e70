/// <summary>
/// Reads numbered entries from a binary stream through an offset table that the constructor loads
/// at the first header's Length. Entry n spans offsets n to n+1, measured from the second header's
/// Length: offsets 10 and 25 mean seeking to Length+10 and reading 15 bytes, while an empty entry
/// returns a new array without seeking. The final offset only closes the entry before it, so the
/// last index is the offset count minus one.
/// </summary>
internal sealed class ChunkReader
{
	private readonly BinaryStreamReader2 reader;

	private readonly RecordHeader3 descriptor;

	private readonly bool compressed;

	private readonly EntryTable table;

	public ChunkReader(BinaryStreamReader2 reader, RecordHeader3 unpackFileOffset, RecordHeader3 unpackFileDesc, bool compressed)
	{
		this.reader = reader;
		descriptor = unpackFileDesc;
		this.compressed = compressed;
		reader.BaseStream.Position = (long)unpackFileOffset.Length;
		table = EntryTable.Read(this.reader, unpackFileOffset.Checksum, compressed);
	}

	public void SeekToEntry(int chunkNum)
	{
		reader.BaseStream.Position = (long)descriptor.Length + table.GetOffsets()[chunkNum];
	}

	public int GetLength(int chunkNum)
	{
		return table.GetOffsets()[chunkNum + 1] - table.GetOffsets()[chunkNum];
	}

	public byte[] ReadEntry(int chunkNum)
	{
		int num = GetLength(chunkNum);
		if (num == 0)
		{
			return new byte[0];
		}
		SeekToEntry(chunkNum);
		return reader.ReadBytes(num);
	}

	public int GetLastIndex()
	{
		return table.GetOffsets().GetCount() - 1;
	}

	public bool IsCompressed()
	{
		return compressed;
	}
}
