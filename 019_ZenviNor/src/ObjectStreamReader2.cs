/*
 * Reads a 32-bit version and a deserialized entry from the stream into a new ItemRef that replaces
 * the caller's key.
 */
using System.IO;

internal sealed class ObjectStreamReader2 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        ItemRef itemRef = new ItemRef(key);
        BinaryReader binaryReader = new BinaryReader(stream);
        itemRef.SetVersion(binaryReader.ReadUInt32());
        itemRef.SetState((FillStyle5)(object)new WhwStreamDeserializer().ReadEntry(binaryReader));
        key = itemRef;
        return true;
    }
}
