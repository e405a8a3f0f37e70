/// <summary>
/// Parses a big-endian table: a uint version, four ushorts (entry count, stride, alignment,
/// padding), then one record per entry. Each record holds four uints, and the first is turned into
/// a FourCC tag. Records tagged FourCcTags.KnownTag25 are dropped. EntryCount is overwritten with
/// the kept count, so it always equals Entries.Length, in input order.
/// </summary>
internal sealed class TableHeader
{
    public uint Version;
    public ushort EntryCount;
    public ushort Stride;
    public ushort Alignment;
    public ushort Padding;
    public StreamHeader[] Entries;

    public TableHeader(byte[] data)
    {
        BigEndianReader5 reader = new BigEndianReader5(data);
        this.Version = reader.atyc();
        this.EntryCount = reader.atyd();
        this.Stride = reader.atyd();
        this.Alignment = reader.atyd();
        this.Padding = reader.atyd();
        System.Collections.Generic.List<StreamHeader> records = new System.Collections.Generic.List<StreamHeader>(this.EntryCount);
        for (int i = 0; i < this.EntryCount; i++)
        {
            StreamHeader record = new StreamHeader();
            record.abcw = FourCcTags.UIntToFourCc(reader.atyc());
            record.abcx = reader.atyc();
            record.abcy = reader.atyc();
            record.abcz = reader.atyc();
            if (record.abcw != FourCcTags.KnownTag25)
            {
                records.Add(record);
            }
        }

        this.EntryCount = (ushort)records.Count;
        this.Entries = records.ToArray();
    }
}
