/// <summary>
/// Reads a glyph offset table from the stream's current position and then loads glyphs on demand
/// from that stream. Read skips two 16-bit words and then takes the unit size, the table count and
/// offset, the glyph count, a flag whose bit 0 picks 32-bit offsets over doubled 16-bit ones, and a
/// data offset. It stores glyphCount + 1 absolute offsets, each as start + dataOffset + entry.
/// GetCachedGlyph fills one cache slot per glyph through LoadGlyph, which moves the stream, returns
/// null when the next offset equals this one, and keeps only segments whose shift at emSize is not
/// NaN. Null results are not cached and are reloaded on every request.
/// </summary>
internal sealed class FontTableReader2
{
    public FontTableReader2()
    {
    }

    public static FontTableReader2 Read(EndianBinaryReader stream)
    {
        long start = stream.BaseStream.Position;
        FontTableReader2 reader = new FontTableReader2();
        reader.source = stream;
        stream.ReadUInt16();
        stream.ReadUInt16();
        reader.unitSize = stream.ReadUInt16();
        ushort tableCount = stream.ReadUInt16();
        uint tableOffset = stream.ReadUInt32();
        ushort glyphCount = stream.ReadUInt16();
        bool longOffsets = (stream.ReadUInt16() & 1) != 0;
        long dataOffset = (long)((ulong)stream.ReadUInt32());
        reader.glyphOffsets = new long[(int)glyphCount + 1];
        for (int i = 0; i <= (int)glyphCount; i++)
        {
            long glyphOffset = longOffsets ? (long)((ulong)stream.ReadUInt32())
              : (long)stream.ReadUInt16() * 2L;
            reader.glyphOffsets[i] = start + dataOffset + glyphOffset;
        }
        if (tableCount > 0)
        {
            stream.BaseStream.Position = start + tableOffset;
            reader.tables = new GlyphTable[(int)tableCount];
            for (int j = 0; j < (int)tableCount; j++)
            {
                reader.tables[j] = GlyphTable.CreateFilled(stream, (int)reader.unitSize);
            }
        }
        reader.cache = new ItemCollection4[(int)glyphCount];
        return reader;
    }

    public ItemCollection4 GetCachedGlyph(ushort glyphId, int lSideBearingTableOffset, GlyphOptions emSize)
    {
        return this.cache[(int)glyphId] ??
            (this.cache[(int)glyphId] = this.LoadGlyph((int)glyphId,
               lSideBearingTableOffset, emSize));
    }

    private ItemCollection4 LoadGlyph(int glyphIndex, int lSideBearingTableOffset,
      GlyphOptions emSize)
    {
        long glyphOffset = this.glyphOffsets[glyphIndex];
        if (glyphIndex + 1 >= this.glyphOffsets.Length || this.glyphOffsets[glyphIndex + 1]
          - glyphOffset == 0L)
        {
            return null;
        }
        this.source.BaseStream.Position = glyphOffset;
        BinaryTable table = BinaryTable.Read(this.source, glyphOffset, (int)this.unitSize,
          this.tables);
        ItemCollection4 items = new ItemCollection4();
        for (int i = 0; i < table.GetEntries().Length; i++)
        {
            double shift = table.GetEntries()[i].GetShift().Evaluate(emSize);
            if (!MathUtil.IsNaN(shift))
            {
                GlyphSegment segment = table.GetSegment(i, lSideBearingTableOffset + 4, true);
                segment.Offset(shift);
                items.AddItem(segment);
            }
        }
        return items;
    }

    private EndianBinaryReader source;

    private ushort unitSize;

    private long[] glyphOffsets;

    private GlyphTable[] tables;

    private ItemCollection4[] cache;
}
