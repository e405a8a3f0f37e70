/// <summary>
/// Segment that, on load, reads a block of tables and fills a TextMetricsProvider with values keyed
/// by left and right key pairs; GetMaterial calls Load before it returns the provider.
/// </summary>
internal sealed class MaterialLoader : StreamSegment
{
    private TextMetricsProvider _metrics;

    public TextMetricsProvider GetMaterial()
    {
        Load();
        return this._metrics;
    }

    internal override void OnSave(BinaryStreamReader3 reader)
    {
        base.OnSave(reader);
    }

    internal override void OnLoad(BinaryStreamReader3 reader)
    {
        base.OnLoad(reader);
        _metrics = new TextMetricsProvider(GetReader().cxek());
        reader.SetPosition(GetLength());
        reader.ReadUInt16();
        ushort tableCount = reader.ReadUInt16();
        for (int table = 0; table < tableCount; table++)
        {
            reader.ReadUInt16();
            ushort length = reader.ReadUInt16();
            // The format is the high byte: 0x0001 gives 0, and 0x0201 gives 2.
            int format = (reader.ReadUInt16() & 0xFF00) >> 8;
            if (format == 0)
            {
                // Each pair that follows is two unsigned keys and a signed value.
                ushort pairCount = reader.ReadUInt16();
                reader.ReadUInt16();
                reader.ReadUInt16();
                reader.ReadUInt16();
                for (int index = 0; index < pairCount; index++)
                {
                    ushort left = reader.ReadUInt16();
                    ushort right = reader.ReadUInt16();
                    short value = reader.ReadShort();
                    _metrics.__na2e4cdaf52e2572a8bc973e6(new IntegerKey(left), new IntegerKey(right), value);
                }
            }
            else
            {
                // Skips the rest of a table whose format is not zero, after its six header bytes:
                // a length of 14 reads four words (k = 6, 8, 10, 12).
                for (int k = 6; k + 1 < length; k += 2)
                {
                    reader.ReadUInt16();
                }
            }
        }
    }
}
