/*
 * Reads a chunk by wrapping the entry in a ChunkHeader, moving the stream forward by itp() when
 * that is nonzero, and handing the header back through entry.
 */
using System.IO;

internal sealed class ChunkPaddingReader : ChunkReaderBase
{
    public ChunkPaddingReader()
    {
    }

    protected override bool ReadPayload(ref IEntryStore entry, BinaryReader binaryReader)
    {
        var record = new ChunkHeader(entry);
        if (record.itp() != 0)
        {
            binaryReader.BaseStream.Seek(record.itp(), SeekOrigin.Current);
        }

        entry = record;
        return true;
    }
}
