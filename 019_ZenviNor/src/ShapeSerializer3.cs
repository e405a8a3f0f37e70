/*
 * Moves ElementProperties fields between a binary record and the element. WriteChunk reads, in
 * order: a point, a 16-bit level, a 16-bit depth, four 16-bit bounds when depth has bit 2 or 4
 * set, a label whose length is the level, and, only if the record still has room, an array of
 * level 16-bit indices. WriteHeader writes the same layout and puts the label's length where the
 * level goes.
 */
using System;
using ZenviNor;

internal sealed class ShapeSerializer3 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        var properties = element as ElementProperties;
        if (properties == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        // The order of these reads must match the order of writes in WriteHeader.
        properties.SetLocation(reader.ReadPoint());
        properties.SetLevel(reader.ReadInt16());
        properties.SetDepth(reader.ReadUInt16());
        if (HasBounds(properties))
        {
            properties.SetBounds(new Rectangle(reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16()));
        }

        byte flags;
        // The level read above is the label's length in the stream. The reader also returns a
        // flags byte, which WriteHeader passes back to the padded writer.
        properties.SetLabel(reader.ReadFixedString(properties.GetLevel(), out flags));
        properties.SetFlags(flags);
        if (HasRoomForIndices(reader, record, properties))
        {
            properties.SetIndices(reader.ReadInt16Array(properties.GetLevel()));
        }
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        var properties = element as ElementProperties;
        if (properties == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WritePointYX(properties.GetLocation());
        writer.WriteInt16((short)properties.GetLabel().Length);
        writer.WriteWord(properties.GetDepth());
        if (HasBounds(properties))
        {
            writer.WriteWord(properties.GetBounds().X);
            writer.WriteWord(properties.GetBounds().Y);
            writer.WriteWord(properties.GetBounds().Width);
            writer.WriteWord(properties.GetBounds().Height);
        }

        writer.WriteUtf8StringPadded(properties.GetLabel(), properties.GetFlags());
        // Indices are written only when present, matching the room check made when reading.
        if (properties.GetIndices() != null)
        {
            writer.WriteInt16Array(properties.GetIndices());
        }
    }

    private static bool HasBounds(ElementProperties properties)
    {
        var depth = properties.GetDepth();
        // Depth values 2, 4 and 6 carry bounds; depth values 1 and 8 do not.
        return (depth & 2) == 2 || (depth & 4) == 4;
    }

    /// <summary>
    /// The bytes left are the record's start marker plus its length minus the current position.
    /// Marker 100, length 40 and position 125 leave 15 bytes, so a level of 5 (10 bytes) reads the
    /// indices and a level of 8 (16 bytes) does not.
    /// </summary>
    private static bool HasRoomForIndices(BinaryStreamReader2 reader, PositionedRecord record, ElementProperties properties)
    {
        long length = SizeCalculator4.GetDoubleLength(record);
        long remaining = reader.GetMarker() + length - reader.GetPosition();
        return GetIndicesSize(properties) <= remaining;
    }

    private static int GetIndicesSize(ElementProperties properties)
    {
        return properties.GetLevel() * 2;
    }
}
