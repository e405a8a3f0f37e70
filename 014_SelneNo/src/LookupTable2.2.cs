/// <summary>
/// Holds a font table parsed as a list of code and adjustment pairs followed by an array of signed
/// values. ReadBody fills both from the reader. The number of pairs comes from the SVG table's
/// metric count, and the number of values is the glyph count minus that metric count. GetPairs and
/// GetValues call Load before handing the data out. ReadDecompressedData writes the same two
/// sequences back for a stream-backed table, and AssignFrom copies them from another instance of
/// this class.
/// </summary>
internal sealed class LookupTable2 : DataBlock4
{
    /// <summary>
    /// Pairs in file order; rebuilt by ReadBody or AssignFrom.
    /// </summary>
    private System.Collections.Generic.List<LookupTable2.LookupEntry> entries;

    private short[] values;

    internal LookupTable2(FontFile font, TrueTypeFont trueTypeFont)
        : base(font, trueTypeFont)
    {
    }

    internal LookupTable2(LayoutContext context, uint tag, uint offset, uint length)
        : base(context, tag, offset, length)
    {
    }

    public static string GetTableName()
    {
        return StringTable.GetString(1523050729);
    }

    /// <summary>
    /// ToArray returns a fresh copy, so callers cannot change the stored list through it.
    /// </summary>
    public LookupTable2.LookupEntry[] GetPairs()
    {
        Load();
        return entries.ToArray();
    }

    /// <summary>
    /// Unlike GetPairs, this returns the stored array itself, so a caller's changes show up in
    /// later reads and in serialization.
    /// </summary>
    public short[] GetValues()
    {
        Load();
        return values;
    }

    internal override void ReadFields(BigEndianReader5 reader)
    {
        base.ReadFields(reader);
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        // Tables that are not stream-backed are parsed here; stream-backed ones get empty
        // collections in the else branch.
        if (!IsStreamBacked())
        {
            reader.Seek(GetDataStart());
            int metricCount = GetSource().GetSvgTable().GetMetricCount();
            entries = new System.Collections.Generic.List<LookupEntry>();
            // Each pair takes four bytes: an unsigned 16-bit code, then a signed 16-bit
            // adjustment.
            for (int i = 0; i < metricCount; i++)
            {
                ushort code = reader.ReadUInt16();
                short adjustment = reader.ReadInt16();
                entries.Add(new LookupEntry(code, adjustment));
            }

            // Glyphs beyond the metric count get one signed value each; for example, 300 glyphs
            // and 250 metrics give 50 values. A negative difference yields an empty array rather
            // than a negative-size allocation.
            int extraCount = GetSource().GetMaxProfile().GetGlyphCount() - GetSource().GetSvgTable().GetMetricCount();
            if (extraCount >= 0)
            {
                values = new short[extraCount];
                for (int i = 0; i < extraCount; i++)
                {
                    values[i] = reader.ReadInt16();
                }
            }
            else
            {
                values = new short[0];
            }
        }
        else
        {
            entries = new System.Collections.Generic.List<LookupEntry>();
            values = new short[0];
        }
    }

    internal override void ReadDecompressedData(out byte[] data, out uint length, out uint checksum)
    {
        // Only stream-backed tables are serialized here, pairs first and then values, in the order
        // ReadBody reads them; other tables use the base implementation.
        if (IsStreamBacked())
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            try
            {
                ByteSink sink = new ByteSink(memoryStream, true);
                try
                {
                    for (int i = 0; i < entries.Count; i++)
                    {
                        LookupEntry entry = entries[i];
                        sink.WriteUInt16(entry.GetCode());
                        sink.WriteInt16(entry.GetAdjustment());
                    }

                    for (int j = 0; j < values.Length; j++)
                    {
                        sink.WriteInt16(values[j]);
                    }

                    // PadAndFinish fills the outputs, and the return skips the base call; the
                    // finally blocks still dispose the sink and the memory stream.
                    PadAndFinish(sink, memoryStream, out data, out length, out checksum);
                    return;
                }
                finally
                {
                    ((System.IDisposable)sink).Dispose();
                }
            }
            finally
            {
                ((System.IDisposable)memoryStream).Dispose();
            }
        }

        base.ReadDecompressedData(out data, out length, out checksum);
    }

    internal override void AssignFrom(DataBlock4 block)
    {
        // A null source leaves the current contents untouched.
        if (block == null)
        {
            return;
        }

        LookupTable2 other = block as LookupTable2;
        if (other == null)
        {
            // Copying from a table of another type is rejected with an exception.
            throw new ExceptionBase(StringTable.GetString(1522880591));
        }

        // Entries are rebuilt one by one and the values are cloned, so afterwards the two tables
        // share no collection.
        int count = other.entries.Count;
        entries = new System.Collections.Generic.List<LookupEntry>();
        for (int i = 0; i < count; i++)
        {
            LookupEntry entry = other.entries[i];
            entries.Add(new LookupEntry(entry.GetCode(), entry.GetAdjustment()));
        }

        values = (short[])other.values.Clone();
    }

    /// <summary>
    /// Immutable pair of a 16-bit code and its signed adjustment.
    /// </summary>
    public struct LookupEntry
    {
        private ushort code;

        private short adjustment;

        internal LookupEntry(ushort code, short adjustment)
        {
            this.code = code;
            this.adjustment = adjustment;
        }

        public ushort GetCode()
        {
            return code;
        }

        public short GetAdjustment()
        {
            return adjustment;
        }
    }
}
