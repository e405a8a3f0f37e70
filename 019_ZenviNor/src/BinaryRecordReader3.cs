/*
 * Reads one header entry from the stream and wraps it in a holder built from the incoming key,
 * which then replaces the caller's key.
 */
using System.IO;

internal sealed class BinaryRecordReader3 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        ItemHolder5 holder = new ItemHolder5(key);
        // A new BinaryReader is made on the caller's stream for this one entry, and the entry is
        // cast to ImageHeader6, which throws if it is another type.
        holder.SetItem((ImageHeader6)new HeaderReader4().ReadEntry(new BinaryReader(stream)));
        key = holder;
        return true;
    }
}
