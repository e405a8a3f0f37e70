/*
 * Decodes a text element from a byte array into typed fields, taking header, extension flag and
 * data from the source record. All reads come in sequence from one BinaryReader, so the order of
 * statements is the layout; midway a TextStyleInfo is built from the attribute bits, size, spacing
 * and label before the trailing metrics are read.
 */
using System.IO;

internal sealed class TextElementRecord : ColorTable2
{
    public ushort Id;
    public PackedUShortFlags Origin;
    public uint Weight;
    public Point2D6 Transform;
    public double MinX;
    public double MinY;
    public double MinZ;
    public ByteTriplet Triplet;
    public byte Level;
    public uint Color;
    public BitFlags4 Attributes;
    public uint FontId;
    public double TextSize;
    public double TextSpacing;
    public string Content;
    public double Metric1;
    public double Metric2;
    public double Metric3;
    public double Metric4;
    public double Metric5;
    public double Metric6;
    public double Metric7;
    public double Metric8;
    public double Metric9;
    public uint Mask;
    public uint Extent;
    public ulong Tag;
    public double Scale1;
    public double Scale2;
    public double Scale3;
    public TextStyleInfo Properties;
    public string RawLabel;

    public TextElementRecord(ColorTable2 source, byte[] bytes)
    {
        header = source.header;
        isExtended = source.isExtended;
        data = source.data;
        // If bytes is shorter than the layout, a BinaryReader read throws EndOfStreamException.
        BinaryReader binaryReader = new BinaryReader(new MemoryStream(bytes));
        Id = binaryReader.ReadUInt16();
        PackedUShortFlags flags = default(PackedUShortFlags);
        Origin = flags.Read(binaryReader);
        Weight = binaryReader.ReadUInt32();
        Point2D6 point = default(Point2D6);
        Transform = point.ReadFrom(binaryReader);
        MinX = binaryReader.ReadDouble();
        MinY = binaryReader.ReadDouble();
        MinZ = binaryReader.ReadDouble();
        ByteTriplet triplet = default(ByteTriplet);
        Triplet = triplet.ReadFrom(binaryReader);
        Level = binaryReader.ReadByte();
        Color = binaryReader.ReadUInt32();
        BitFlags4 bitFlags = default(BitFlags4);
        Attributes = bitFlags.Read(binaryReader);
        FontId = binaryReader.ReadUInt32();
        TextSize = binaryReader.ReadDouble();
        TextSpacing = binaryReader.ReadDouble();
        // Eight bytes as UTF-16 little-endian give four characters; unused positions are zero
        // characters, kept in RawLabel.
        RawLabel = System.Text.Encoding.Unicode.GetString(binaryReader.ReadBytes(8));
        TextStyleInfo item = default(TextStyleInfo);
        // Enum casts do not check their value, so any bit pattern passes through as a
        // FontStyleKind or BrushKind.
        item.FontStyle = (FontStyleKind)Attributes.GetLowBits();
        item.Brush = (BrushKind)Attributes.GetMidBits();
        item.Size = TextSize;
        item.Spacing = TextSpacing;
        // Removes every zero character, so a raw "AB\0\0" becomes "AB".
        item.Label = RawLabel.Replace("\0", string.Empty);
        Properties = item;
        // The nine metrics take 72 bytes; after them come two uints, a ulong and three doubles, 40
        // more bytes.
        Metric1 = binaryReader.ReadDouble();
        Metric2 = binaryReader.ReadDouble();
        Metric3 = binaryReader.ReadDouble();
        Metric4 = binaryReader.ReadDouble();
        Metric5 = binaryReader.ReadDouble();
        Metric6 = binaryReader.ReadDouble();
        Metric7 = binaryReader.ReadDouble();
        Metric8 = binaryReader.ReadDouble();
        Metric9 = binaryReader.ReadDouble();
        Mask = binaryReader.ReadUInt32();
        Extent = binaryReader.ReadUInt32();
        Tag = binaryReader.ReadUInt64();
        Scale1 = binaryReader.ReadDouble();
        Scale2 = binaryReader.ReadDouble();
        Scale3 = binaryReader.ReadDouble();
    }
}
