/// <summary>
/// Reads an indexed block: a UInt32 count, that many pairs through PairReader2, then 8 trailing
/// payload bytes. The block replaces the caller's key.
/// </summary>
internal sealed class TableReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        IndexedBlock block = new IndexedBlock(key);
        int index;
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        block.SetNumber(reader.ReadUInt32());
        long count = (long)block.GetNumber();
        System.Collections.Generic.List<UintPair> items = new System.Collections.Generic.List<UintPair>();
        PairReader2 pairReader = new PairReader2();

        for (index = 0; index < count; index++)
        {
            items.Add((UintPair)pairReader.ReadEntry(reader));
        }

        block.SetItems(items.ToArray());
        // BinaryReader.ReadBytes returns fewer than 8 bytes at the end of the stream rather than
        // throwing.
        block.SetPayload(reader.ReadBytes(8));
        key = block;
        return true;
    }
}
