/*
 * Wraps the entry in a BufferedRecord, seeks the reader itp() bytes from its current position when
 * nonzero, and hands back the wrapped entry.
 */
using System.IO;
internal sealed class SkipReader2 : ChunkReaderBase
{
    public SkipReader2()
    {
    }
    protected override bool DU5iFv(ref IEntryStore entry, BinaryReader reader)
    {
        BufferedRecord record = new BufferedRecord(entry);
        if (record.itp() != 0)
        {
            reader.BaseStream.Seek((long)record.itp(), SeekOrigin.Current);
        }
        entry = record;
        return true;
    }
}
