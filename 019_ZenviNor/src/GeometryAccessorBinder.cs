/*
 * Reads and writes a ShortPair record as two 16-bit values followed by a rectangle. Any other
 * element type is rejected with an ArgumentException that names both types.
 */
using System;

#nullable disable
internal sealed class GeometryAccessorBinder : ChunkWriterBase
{
    public override void WriteChunk(Element5 img, BinaryStreamReader2 header, PositionedRecord stream)
    {
        if (!(img is ShortPair pair))
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + img.GetType().Name);
        // The fields are read in the same order WriteHeader writes them: first value, second
        // value, then area.
        pair.SetFirstValue(header.ReadInt16());
        pair.SetSecondValue(header.ReadInt16());
        pair.SetArea(header.ReadRectangleEdges());
    }

    public override void WriteHeader(Element5 img, BinaryRecordWriter7 stream)
    {
        if (!(img is ShortPair pair))
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + img.GetType().Name);
        stream.WriteInt16(pair.GetFirstValue());
        stream.WriteInt16(pair.GetSecondValue());
        stream.WriteRectangleReversed(pair.GetArea());
    }
}
