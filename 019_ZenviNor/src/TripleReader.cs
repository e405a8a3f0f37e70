/*
 * Wraps the incoming key in a CompositeKey5, reads a GridBox and then two IntegerPoints from the
 * stream in that order, replaces the caller's key and always reports success.
 */
using System.IO;

internal sealed class TripleReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        CompositeKey5 record = new CompositeKey5(key);
        record.SetFirst((GridBox)new QuadIntReader().ReadEntity(reader));
        record.SetSecond((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        record.SetThird((IntegerPoint)new IntPairReader3().ReadEntity(reader));
        key = record;
        return true;
    }
}
