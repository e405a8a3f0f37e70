#pragma warning disable

using System.IO;

/// <summary>
/// Reads a keyed record with its flags and items.
/// </summary>
internal sealed class SizedRecordSerializer : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        var reader = new BinaryReader(stream);
        var rec = new CachedKeyPair(key);
        // The owner is read first, then the flags; the item array is read using the flags, so this
        // order must match the stream.
        rec.SetOwner((GridBox)new QuadIntReader().ReadEntity(reader));
        rec.SetFlags(reader.ReadUInt32());
        rec.SetItems(RecordArrayReader.ReadBrushArray(rec.GetFlags(), reader));
        // The key is replaced by the populated record.
        key = rec;
        return true;
    }
}
