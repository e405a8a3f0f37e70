/*
 * Reads a length-prefixed float array, an int32 count followed by that many singles, and returns
 * it as a FloatVector.
 */
using System.IO;

sealed class Int32ChunkReader
    : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        var vector = new FloatVector();
        vector.SetCount(reader.ReadInt32());
        var count = vector.GetCount();
        if (count < 0)
        {
            throw new InvalidDataException();
        }
        var baseStream = reader.BaseStream;
        // On seekable streams, a count larger than the remaining bytes divided by four is rejected
        // before the array is read.
        if (baseStream.CanSeek && count > (baseStream.Length - baseStream.Position) / sizeof(float))
        {
            throw new EndOfStreamException();
        }
        vector.SetValues(BinaryReadHelpers.ReadSingleArray(count, reader));
        return vector;
    }
}
