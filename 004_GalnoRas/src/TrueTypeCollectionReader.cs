/// <summary>
/// Reads a TrueType Collection header. It checks the ttcf tag and version 1.0 or 2.0, reads the
/// font count and each font's offset, then can seek the stream to a chosen font's offset.
/// </summary>
internal sealed class TrueTypeCollectionReader
{
	private readonly BinaryStreamReader2 reader;

	private int fontCount;

	private uint[] offsets;

	public TrueTypeCollectionReader(BinaryStreamReader2 streamReader)
	{
		reader = streamReader;
	}

	public bool ReadHeader()
	{
		reader.BaseStream.Position = 0L;
		if (new string(reader.ReadChars(4)) != "ttcf")
		{
			return false;
		}
		int version = reader.ReadInt32Reversed();
		if (version != 65536)
		{
			if (version != 131072)
			{
				return false;
			}
		}
		fontCount = reader.ReadInt32Reversed();
		if (fontCount <= 0)
		{
			return false;
		}
		// Each offset takes 4 bytes, so for example 12 bytes left after the count allow at most 3
		// fonts.
		if (fontCount > (reader.BaseStream.Length - reader.BaseStream.Position) / 4)
		{
			return false;
		}
		SetOffsets(new uint[GetFontCount()]);
		for (int i = 0; i < GetFontCount(); i++)
		{
			GetOffsets()[i] = reader.ReadUInt32Reversed();
		}
		// Version 2.0 headers carry three more 32-bit fields for the digital signature, and these
		// are skipped.
		if (131072 == version)
		{
			reader.ReadUInt32Reversed();
			reader.ReadUInt32Reversed();
			reader.ReadUInt32Reversed();
		}
		return true;
	}

	public void SeekToFont(int index)
	{
		uint offset = GetOffsets()[index];
		reader.BaseStream.Position = offset;
	}

	public int GetFontCount()
	{
		return fontCount;
	}

	public uint[] GetOffsets()
	{
		return offsets;
	}

	public void SetOffsets(uint[] value)
	{
		offsets = value;
	}
}
