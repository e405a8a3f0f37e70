/*
 * Reads a grid box through QuadIntReader and replaces the caller's record with a holder wrapping
 * the original; returns true unless reading throws.
 */
using System.IO;

internal sealed class UiwRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        KeyedHolder holder = new KeyedHolder(record);
        holder.SetKeyValue((GridBox)new QuadIntReader().ReadEntity(reader));
        record = holder;
        return true;
    }
}
