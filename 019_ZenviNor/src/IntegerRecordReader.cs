/// <summary>
/// Replaces the given key with an IntegerCacheKey built from it, holding one little-endian Int32
/// read from the stream. It returns true unless the read throws.
/// </summary>
internal sealed class IntegerRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey cadShape, System.IO.Stream stream)
    {
        IntegerCacheKey record = new IntegerCacheKey(cadShape);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        record.SetValue(reader.ReadInt32());

        cadShape = record;
        return true;
    }
}
