#pragma warning disable

using System;

/// <summary>
/// Reads and writes a record holding four 16-bit values.
/// </summary>
internal sealed class RectangleRecordHandler : ChunkWriterBase
{
    /// <summary>
    /// Reads the four values into the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The positioned record.</param>
    public override void WriteChunk(Element5 record, BinaryStreamReader2 reader, PositionedRecord context)
    {
        // A record that is not a ShortQuad throws rather than being read partially.
        ShortQuad uauRecord = (record as ShortQuad);
        if (uauRecord == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + record.GetType().Name);
        }
        // The four values are read in order Part1 to Part4, and Write must keep the same order.
        uauRecord.SetPart1(reader.ReadInt16());
        uauRecord.SetPart2(reader.ReadInt16());
        uauRecord.SetPart3(reader.ReadInt16());
        uauRecord.SetPart4(reader.ReadInt16());
    }

    public override void WriteHeader(Element5 record, BinaryRecordWriter7 writer)
    {
        ShortQuad uauRecord = (record as ShortQuad);
        if (uauRecord == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + record.GetType().Name);
        }
        // The values are written as one array in the same order in which they were read.
        writer.WriteInt16Array(new short[] { uauRecord.Part1(), uauRecord.Part2(), uauRecord.Part3(), uauRecord.Part4() });
    }
}
