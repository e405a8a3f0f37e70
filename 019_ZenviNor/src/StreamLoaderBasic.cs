/*
 * Wraps the incoming FileCacheKey in a WrappedValue, stores one entity read by QuadIntReader in
 * it, and returns it through the ref parameter.
 */
using System.IO;

internal sealed class StreamLoaderBasic : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey _differenceObjs, Stream _stream)
    {
        BinaryReader binaryReader = new BinaryReader(_stream);
        WrappedValue wrappedValue = new WrappedValue(_differenceObjs);
        wrappedValue.SetWrapped(new QuadIntReader().ReadEntity(binaryReader));
        _differenceObjs = wrappedValue;
        return true;
    }
}
