/*
 * Reads a skip record from the store, moves the stream forward by its skip length without reading
 * the bytes, and replaces the caller's store with the new record.
 */
using System.IO;

internal sealed class SkipReader : ChunkReaderBase
{
    protected override bool ReadNext(ref IEntryStore store, BinaryReader reader)
    {
        SkipRecord skip = new SkipRecord(store);
        
        if (skip.GetSkipLength() != 0)
        {
            reader.BaseStream.Seek(skip.GetSkipLength(), SeekOrigin.Current);
        }

        store = skip;
        
        return true;
    }
}
