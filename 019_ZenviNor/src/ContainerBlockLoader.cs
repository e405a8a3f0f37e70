/*
 * Reads a UintPair through PairReader2 and stores it in a PayloadHolder2 built from the incoming
 * key. That holder is handed back through the ref key and the method returns true.
 */
using System.IO;

internal sealed class ContainerBlockLoader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        PayloadHolder2 holder = new PayloadHolder2(key);
        BinaryReader reader = new BinaryReader(stream);
        holder.SetPayload((UintPair)new PairReader2().ReadEntry(reader));
        key = holder;
        return true;
    }
}
