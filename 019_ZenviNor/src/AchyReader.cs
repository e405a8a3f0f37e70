/*
 * Wraps the record, reads a pair-size value from the stream with a two-uint reader, and returns
 * the wrapper through the ref parameter.
 */
using System.IO;

internal sealed class AchyReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        ValueHolder14 holder = new ValueHolder14(record);
        var reader = new BinaryReader(stream);
        holder.SetValue((PairSize)new TwoUintReader().ReadEntity(reader));
        record = holder;
        return true;
    }
}
