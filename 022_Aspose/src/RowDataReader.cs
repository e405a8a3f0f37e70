/// <summary>
/// Seeks the font stream to an offset taken from the glyph set, then reads a format byte into the
/// header. It then reads a body whose length depends on that format.
/// </summary>
internal sealed class RowDataReader
{
    private OffsetStreamReader reader;
    private CffFont font;
    public RowDataReader(CffFont font, OffsetStreamReader reader)
    {
        this.reader = reader;
        this.font = font;
    }

    public void ReadRow(HeaderSource header)
    {
        reader.Seek((long)font.GetGlyphSet().ixd().ytw());
        header.acsj(reader.ReadUInt8());
        int length = 0;
        byte format = header.atfx();
        // Formats other than 0 and 3 leave the length at 0, so an empty array is stored.
        switch (format)
        {
        case 0:
            length = ((LayerBase)font).mhi();
            break;
        case 3:
            int rangeCount = reader.ReadUShortBigEndianChecked();
            // For format 3, the two count bytes are already read; the rest is three bytes per
            // range plus two, so 4 ranges give 14 bytes.
            length = rangeCount * 3 + 2;
            break;
        }

        header.acsj(new byte[length]);
        for (int index = 0; index < header.acsj().Length; index++)
        {
            header.acsj()[index] = reader.ReadUInt8();
        }
    }
}
