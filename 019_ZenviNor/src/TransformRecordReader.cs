/*
 * Builds a ValueKey from the incoming key, reads a uint code and then a PaletteData entry into it,
 * and replaces the caller's key with it.
 */
using System.IO;

internal sealed class TransformRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        var valueKey = new ValueKey(key);
        var reader = new BinaryReader(stream);
        valueKey.SetCode(reader.ReadUInt32());
        valueKey.SetOwner((PaletteData)new PaletteReader().ReadEntry(reader));
        key = valueKey;
        return true;
    }
}
