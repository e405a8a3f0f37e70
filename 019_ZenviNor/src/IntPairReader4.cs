/*
 * Reads two little-endian signed 32-bit integers as X then Y of a new line-to record, which
 * replaces the input object.
 */
using System.IO;

internal sealed class IntPairReader4 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey inputObject, Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        LineToRecord lineToRecord = new LineToRecord(inputObject);
        lineToRecord.GetPayload().SetX(binaryReader.ReadInt32());
        lineToRecord.GetPayload().SetY(binaryReader.ReadInt32());
        inputObject = lineToRecord;
        return true;
    }
}
