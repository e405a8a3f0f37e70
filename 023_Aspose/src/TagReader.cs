/*
 * Reads a run of directory entries from a stream into an array. Each entry is dispatched to the
 * handler for its jho() value, and entries the handler accepts are added both to the result and to
 * the table's kuf() list. After each entry, the stream moves to the end of its declared PUfiFd
 * size. The loop continues while at least 12 bytes of the given length remain.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TagReader
{
    private readonly ItemTable table;
    private readonly Stream stream;

    internal TagReader(ItemTable table, Stream stream)
    {
        this.table = table;
        this.stream = stream;
    }

    internal DirectoryEntry[] ReadEntries(uint length)
    {
        // When the length is below 12, nothing is read and an empty array is returned.
        if (length < 12)
        {
            return new DirectoryEntry[0];
        }

        uint remaining;
        DirectoryEntry entry;
        List<DirectoryEntry> entries = new List<DirectoryEntry>();
        remaining = length;
        do
        {
            entry = new DirectoryEntry(table);
            long start = stream.Position;
            entry.d(stream.Position);
            BlockReader3.d(entry, stream);
            if (HandlerRegistry.GetHandler(entry.jho()).yUeiFd(ref entry, stream))
            {
                table.kuf().Add(entry);
                entries.Add(entry);
            }
            int consumed = (int)(stream.Position - start);
            // If the handler reads less than the declared size, the rest is skipped; if it reads
            // past that size, an exception is thrown.
            int skip = entry.PUfiFd() - consumed;
            if (skip > 0)
            {
                stream.Seek(skip, SeekOrigin.Current);
            }
            else if (skip < 0)
            {
                throw new ArchiveException(ResourceStrings.GetString(-1405827612));
            }
            int entrySize = entry.PUfiFd();
            // A size of zero or one larger than what remains would stall or underflow the count,
            // so both throw. For example, length 40 with sizes 20 and 16 leaves 4, which ends the
            // loop with those 4 bytes unread.
            if (entrySize <= 0 || (uint)entrySize > remaining)
            {
                throw new ArchiveException(ResourceStrings.GetString(-1405827612));
            }
            remaining -= (uint)entrySize;
        } while (remaining >= 12);
        return entries.ToArray();
    }
}
