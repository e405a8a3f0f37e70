/// <summary>
/// Loads a font's run-length table. It seeks to the table offset given in the font header, reads a
/// mode byte, sizes the run table by that mode, then fills the table byte by byte.
/// </summary>
internal sealed class BufferWriter2
{
    private EntryStreamReader reader;
    private TextFont3 font;

    public BufferWriter2(TextFont3 font, EntryStreamReader reader)
    {
        this.reader = reader;
        this.font = font;
    }

    public void WriteBuffer(RunLengthTable table)
    {
        reader.SeekTo(font.GetHeader().GetTable().Offset);
        table.SetEncodingMode(reader.ReadByteOrThrow());
        int length = 0;
        byte mode = table.GetEncodingMode();

        // Any mode other than 0 or 3 leaves the length at 0, so the table is empty.
        if (mode == 0)
        {
            length = font.GetCount();
        }
        else if (mode == 3)
        {
            // Here a big-endian 16-bit count n gives n*3+2 bytes; for example, n=4 gives 14.
            length = reader.ReadUInt16BigEndianCopy() * 3 + 2;
        }

        table.SetRunTable(new byte[length]);

        for (int index = 0; index < table.GetRunTable().Length; index++)
        {
            table.GetRunTable()[index] = reader.ReadByteOrThrow();
        }
    }
}
