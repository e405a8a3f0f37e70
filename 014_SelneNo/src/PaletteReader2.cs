/// <summary>
/// Seeks the reader to an offset taken from the font's primary font, then reads a mode byte into
/// the handle. It sizes a table from that mode: mode 0 uses the font's revision, mode 3 uses count
/// * 3 + 2 from a 16-bit read (a count of 4 gives 14), and any other mode gives zero. Finally it
/// fills the table one byte at a time.
/// </summary>
internal sealed class PaletteReader2
{
	private BinaryStreamReader2 reader;

	private CffFont font;

	public PaletteReader2(CffFont dicomFile, BinaryStreamReader2 dicomDataset)
	{
		reader = dicomDataset;
		font = dicomFile;
	}

	public void ReadPalette(RunLengthDecoder2 pixelDataHandle)
	{
		reader.SeekToOffset(font.GetPrimaryFont().cjsh().chix());
		pixelDataHandle.SetMode(reader.ReadByte());
		int length = 0;
		byte mode = pixelDataHandle.GetMode();
		
		if (mode == 0)
		{
			length = font.GetRevision();
		}
		else if (mode == 3)
		{
			int count = reader.ReadUInt16Alternate();
			length = count * 3 + 2;
		}
		
		pixelDataHandle.SetTable(new byte[length]);
		for (int i = 0; i < pixelDataHandle.GetTable().Length; i++)
		{
			pixelDataHandle.GetTable()[i] = reader.ReadByte();
		}
	}
}
