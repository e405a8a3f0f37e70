/*
 * Replaces the key with a FontKey built from it. The FontKey is filled with a GridBox owner, then
 * uint flags, then a pen array whose reading depends on those flags, and the method always returns
 * true.
 */
using System.IO;

internal sealed class VersionedReader2 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        FontKey fontKey = new FontKey(key);
        fontKey.SetOwner((GridBox)new QuadIntReader().ReadEntity(binaryReader));
        fontKey.SetFlags(binaryReader.ReadUInt32());
        fontKey.SetItems(RecordArrayReader.ReadPenArray(fontKey.GetFlags(), binaryReader));
        key = fontKey;
        return true;
    }
}
