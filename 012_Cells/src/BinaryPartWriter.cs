/*
 * Holds a byte range and writes it out as a single archive entry. The range can come from a stream
 * read in full, a whole array, or an explicit slice of an array. WriteTo passes the range to
 * WriteEntry, which opens an entry named abvf stamped with the current local time, writes the
 * bytes and then flushes.
 */
using System;
using System.IO;
using System.Diagnostics;

internal sealed class BinaryPartWriter : ContentBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    byte[] data;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int offset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Stream stream;
    internal BinaryPartWriter(Stream stream)
    {
        data = StreamHelper.ReadStreamBytes(stream, false);
        length = data.Length;
    }
    internal BinaryPartWriter(byte[] buffer)
    {
        data = buffer;
        offset = 0;
        // A null buffer is accepted and yields an empty range: offset 0 and length 0.
        length = buffer == null ? 0 : buffer.Length;
    }
    internal BinaryPartWriter(byte[] buffer, int offset, int length)
    {
        data = buffer;
        this.offset = offset;
        this.length = length;
    }
    internal override void WriteTo(ArchiveWriter zipArchive)
    {
        WriteEntry(zipArchive, abvf, data, offset, length);
    }

    internal static void WriteEntry(ArchiveWriter zipArchive, string name,
        byte[] buffer, int offset, int length)
    {
        // The entry must be opened and stamped before Write, because the bytes go into whichever
        // entry is current.
        zipArchive.assb(name).abty(DateTime.Now);
        zipArchive.Write(buffer, offset, length);
        zipArchive.Flush();
    }
}
