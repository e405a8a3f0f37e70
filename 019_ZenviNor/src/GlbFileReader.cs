/*
 * Wraps an archive opened from a path or stream, with an encoding only when one is given. Read
 * builds settings whose resource callback pulls entry bytes from that archive, copies the caller's
 * settings over them, and reads the named file. ReadFile opens, reads and disposes in one call.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using ZenviNor.FileFormats.GLB;

internal sealed partial class GlbFileReader : IDisposable
{
    private ArchiveWriter3 archive;

    public GlbFileReader(string a, Encoding b = null)
    {
        archive = ((b == null) ? ArchiveWriter3.Open(a) : ArchiveWriter3.Open(a, b));
    }

    public GlbFileReader(Stream a, Encoding b = null)
    {
        archive = ((b == null) ? ArchiveWriter3.Open(a) : ArchiveWriter3.Open(a, b));
    }

    public static GlbData ReadFile(string a, ReadSettings b)
    {
        using GlbFileReader reader = new GlbFileReader(a);
        return reader.Read(b);
    }

    public void Dispose()
    {
        // Swapping in null first means a second or concurrent Dispose finds nothing and does
        // nothing.
        Interlocked.Exchange(ref archive, null)?.Dispose();
    }

    public GlbData Read(string a, ReadSettings b)
    {
        return ReadSettings2.FromCallback(ReadEntryBytes).CopyFrom(b).ReadFile(a);
    }

    private ArraySegment<byte> ReadEntryBytes(string a)
    {
        // Entry names arrive URI-escaped, so "tex%20a.png" is looked up as "tex a.png".
        a = Uri.UnescapeDataString(a);
        using Stream stream = FindEntry(a).OpenStream();
        using MemoryStream memoryStream = new MemoryStream();
        stream.CopyTo(memoryStream);
        // A MemoryStream built with the default constructor exposes its internal buffer sized to
        // the written length, which avoids a copy; ToArray copies only when that fails.
        if (!memoryStream.TryGetBuffer(out var buffer))
        {
            return new ArraySegment<byte>(memoryStream.ToArray());
        }

        return buffer;
    }
}
