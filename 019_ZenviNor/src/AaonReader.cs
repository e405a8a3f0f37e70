/*
 * Reads one frame: it wraps the incoming record, fills the wrapper with an integer point read from
 * the stream, and swaps the wrapper in for the caller's record.
 */
using System.IO;

internal sealed class AaonReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        ValueWrapper wrapper = new ValueWrapper(record);
        var reader = new BinaryReader(stream);
        wrapper.SetValue((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        record = wrapper;
        return true;
    }
}
