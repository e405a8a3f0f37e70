/*
 * Reads an unsigned 32-bit value as a PolyFillMode handle, wraps the key in ResourceRef2, and
 * replaces the caller's key through ref.
 */
using System.IO;

internal sealed class RecordReader3 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        ResourceRef2 resource = new ResourceRef2(key);
        BinaryReader reader = new BinaryReader(stream);
        resource.SetHandle((PolyFillMode)reader.ReadUInt32());
        key = resource;
        return true;
    }
}
