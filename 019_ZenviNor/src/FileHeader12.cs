/// <summary>
/// A mutable struct that parses a fixed-layout binary header from a BinaryReader in one pass. Read
/// first fills the FlaggedRecord page. It then reads the version fields, flags, size, count,
/// timestamp and the offset and size pairs for the table, data, index, block, chunk and extra
/// sections, in declaration order and as little-endian values. Next it reads an array of
/// ColorTable2 records through RecordReader7, passing the page record. Title, Author, Subject and
/// Keywords are then looked up among those records by key. Read mutates this instance and returns a
/// copy, so callers should keep the returned value or call Read on a variable rather than a
/// temporary.
/// </summary>
internal struct FileHeader12 : RecordBase6
{
    private FlaggedRecord page;
    
    public uint Version;
    
    public ushort MajorVersion;
    
    public ushort MinorVersion;
    
    public uint Flags;
    
    public uint Size;
    
    public uint Reserved;
    
    public uint Count;
    
    public ulong Timestamp;
    
    public uint HeaderSize;
    
    public uint TableOffset;
    
    public uint TableSize;
    
    public uint DataOffset;
    
    public uint DataSize;
    
    public uint IndexOffset;
    
    public uint IndexSize;
    
    public uint BlockOffset;
    
    public uint BlockSize;
    
    public uint ChunkOffset;
    
    public uint ChunkSize;
    
    public uint ExtraOffset;
    
    public uint ExtraSize;
    
    public uint TrailerSize;
    
    public string Title;
    
    public string Author;
    
    public string Subject;
    
    public string Keywords;
    
    public ColorTable2[] Entries;
    
    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }
    
    private void SetPage(FlaggedRecord d)
    {
        page = d;
    }
    
    public FileHeader12 Read(System.IO.BinaryReader c)
    {
        FlaggedRecord b = default(FlaggedRecord);
        SetPage(b.ReadFrom(c));
        Version = c.ReadUInt32();
        MajorVersion = c.ReadUInt16();
        MinorVersion = c.ReadUInt16();
        Flags = c.ReadUInt32();
        Size = c.ReadUInt32();
        Reserved = c.ReadUInt32();
        Count = c.ReadUInt32();
        Timestamp = c.ReadUInt64();
        HeaderSize = c.ReadUInt32();
        TableOffset = c.ReadUInt32();
        TableSize = c.ReadUInt32();
        DataOffset = c.ReadUInt32();
        DataSize = c.ReadUInt32();
        IndexOffset = c.ReadUInt32();
        IndexSize = c.ReadUInt32();
        BlockOffset = c.ReadUInt32();
        BlockSize = c.ReadUInt32();
        ChunkOffset = c.ReadUInt32();
        ChunkSize = c.ReadUInt32();
        ExtraOffset = c.ReadUInt32();
        ExtraSize = c.ReadUInt32();
        TrailerSize = c.ReadUInt32();
        Entries = RecordReader7.ReadRecords(c, GetPage(), false);
        Title = RecordReader7.FindValue(Entries, NameKey2.Title);
        Author = RecordReader7.FindValue(Entries, NameKey2.Author);
        Subject = RecordReader7.FindValue(Entries, NameKey2.Subject);
        Keywords = RecordReader7.FindValue(Entries, NameKey2.Keywords);
        return this;
    }
}
