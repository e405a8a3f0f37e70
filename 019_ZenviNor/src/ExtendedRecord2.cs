/*
 * Reads a fixed-layout binary record: a page header, ids, six min/max doubles, two parameters, an
 * origin, six 16-bit indices, three grid sizes, a direction and sixteen 32-bit values. It then
 * reads a length-prefixed UTF-8 name and finally a list of child records read with the page
 * header. Fields are read in declaration order, so moving or resizing any read shifts every field
 * after it.
 */
using System.IO;
using System.Text;

internal sealed class ExtendedRecord2 : RecordBase6 {
    /// <summary>
    /// The page header is read first and is passed to the child reader at the end.
    /// </summary>
    private FlaggedRecord page;
    public ulong Id;
    public uint Kind;
    public uint Flags;
    public double MinX;
    public double MinY;
    public double MinZ;
    public double MaxX;
    public double MaxY;
    public double MaxZ;
    public double FirstParameter;
    public double SecondParameter;
    public Point2D6 Origin;
    public ushort ColorIndex;
    public ushort LayerIndex;
    public ushort StyleIndex;
    public ushort PatternIndex;
    public ushort WeightIndex;
    public ushort ModeIndex;
    public int Rows;
    public int Columns;
    public int Slices;
    public Point2D6 Direction;
    public int Mode;
    public uint Offset;
    public uint Length;
    public int Count;
    public uint Data1;
    public uint Data2;
    public uint Data3;
    public uint Data4;
    public uint Data5;
    public uint Data6;
    public uint Version;
    public uint Data7;
    public uint Data8;
    public uint Data9;
    public uint Data10;
    public uint Data11;
    public ushort NameLength;
    public string Name;
    public ColorTable2[] Children;

    public FlaggedRecord GetPage() {
        return page;
    }

    private void SetPage(FlaggedRecord value) {
        page = value;
    }

    public ExtendedRecord2 Read(BinaryReader reader) {
        FlaggedRecord record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        Id = reader.ReadUInt64();
        Kind = reader.ReadUInt32();
        Flags = reader.ReadUInt32();
        MinX = reader.ReadDouble();
        MinY = reader.ReadDouble();
        MinZ = reader.ReadDouble();
        MaxX = reader.ReadDouble();
        MaxY = reader.ReadDouble();
        MaxZ = reader.ReadDouble();
        FirstParameter = reader.ReadDouble();
        SecondParameter = reader.ReadDouble();
        Point2D6 point = default(Point2D6);
        Origin = point.ReadFrom(reader);
        ColorIndex = reader.ReadUInt16();
        LayerIndex = reader.ReadUInt16();
        StyleIndex = reader.ReadUInt16();
        PatternIndex = reader.ReadUInt16();
        WeightIndex = reader.ReadUInt16();
        ModeIndex = reader.ReadUInt16();
        Rows = reader.ReadInt32();
        Columns = reader.ReadInt32();
        Slices = reader.ReadInt32();
        point = default(Point2D6);
        Direction = point.ReadFrom(reader);
        Mode = reader.ReadInt32();
        Offset = reader.ReadUInt32();
        Length = reader.ReadUInt32();
        Count = reader.ReadInt32();
        Data1 = reader.ReadUInt32();
        Data2 = reader.ReadUInt32();
        Data3 = reader.ReadUInt32();
        Data4 = reader.ReadUInt32();
        Data5 = reader.ReadUInt32();
        Data6 = reader.ReadUInt32();
        Version = reader.ReadUInt32();
        Data7 = reader.ReadUInt32();
        Data8 = reader.ReadUInt32();
        Data9 = reader.ReadUInt32();
        Data10 = reader.ReadUInt32();
        Data11 = reader.ReadUInt32();
        NameLength = reader.ReadUInt16();
        // The position is saved so that the bytes just read as a probe can be read again after the
        // marker check.
        long start = reader.BaseStream.Position;
        byte[] prefix = reader.ReadBytes((int)NameLength);
        // When the name bytes start with the four values tested here, those bytes are skipped and
        // the length drops by 4. For example, a NameLength of 10 that includes the marker leaves 6
        // name bytes.
        if (NameLength >= 4 && prefix[0] == 255 && prefix[1] == 254 && prefix[2] == 1 && prefix[3] == 0) {
            reader.BaseStream.Seek(start + 4L, SeekOrigin.Begin);
            NameLength -= 4;
        } else {
            // Without the marker the stream rewinds, so all NameLength bytes are decoded as the
            // name.
            reader.BaseStream.Seek(start, SeekOrigin.Begin);
        }
        Name = Encoding.UTF8.GetString(reader.ReadBytes((int)NameLength));
        // Children are read last, after the name, and depend on the page header.
        Children = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
};
