/*
 * Reads one binary record from a stream in a fixed order: an identifying flagged record, a section
 * header and a layer entry, then byte and 16-bit size fields, a block of four data bytes per
 * chunk, and last a list of color table items read with the identifying record.
 */
using System.IO;

internal struct BinaryRecord4 {
    private FlaggedRecord record;
    public SectionHeader Extent;
    public LayerEntry2 Placement;
    public byte TypeCode;
    public byte Revision;
    public ushort Width;
    public ushort Height;
    public ushort ChunkCount;
    public byte[] Data;
    public ColorTable2[] Items;

    public FlaggedRecord GetId()
    {
        return record;
    }

    private void SetId(FlaggedRecord value) {
        record = value;
    }


    public BinaryRecord4 ReadFrom(BinaryReader br) {
        SetId(new FlaggedRecord().ReadFrom(br));
        Extent = new SectionHeader().Read(br);
        Placement = new LayerEntry2().Read(br);

        TypeCode = br.ReadByte();
        Revision = br.ReadByte();
        Width = br.ReadUInt16();
        Height = br.ReadUInt16();
        ChunkCount = br.ReadUInt16();
        // The block length is four bytes per chunk, so a ChunkCount of 3 reads 12 bytes.
        Data = new byte[4 * ChunkCount];

        for (int i = 0; i < 4 * ChunkCount; i++)
            Data[i] = br.ReadByte();

        // This runs after SetId so that the item reader gets the record read at the start.
        Items = RecordReader7.ReadRecords(br, record, false);

        return this;
    }
}
