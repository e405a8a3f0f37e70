/*
 * Reads a binary stream that begins with a 32-bit version that must be 2. GetCount then starts
 * each record by reading a 32-bit value and a 64-bit byte length. ReadChars decodes up to that
 * many bytes as 16-bit little-endian chars, so GetCount must come first.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class VersionedBinaryReader : IDataSource, ICharReader, IDisposable
{
    private const int BIN_FORMAT_VERSION = 2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer = new byte[10000];
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.IO.Stream stream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long length, position;

    public VersionedBinaryReader(System.IO.Stream a)
    {
        stream = a;

        var version = ReadInt32();

        if (version != BIN_FORMAT_VERSION)
            throw new System.IO.InvalidDataException("Invalid format version: " + version + ". Required: " + BIN_FORMAT_VERSION + ".");
    }

    public void Dispose()
    {
    }

    public int ReadChars(char[] a, int b, int c)
    {
        int d, j, i, e;
        // k is the number of bytes left in the current record; it is also zero before any
        // GetCount.
        long k = length - position;

        if (k == 0) return 0;

        // Each char needs two bytes, capped by what remains. For example, c=3 with 10 bytes left
        // reads 6 bytes and returns 3, and with 4 left it reads 4 and returns 2.
        e = c * 2;

        if (k < e)
            e = (int)k;

        j = 0;
        while (true)
        {
            d = e - j;
            if (d == 0) break;

            // The chunk size matches the buffer length and is even, so a char's two bytes stay in
            // one chunk when the total is even.
            if (d > 10000) d = 10000;

            int p = 0;
            while (p < d)
            {
                int q = stream.Read(buffer, p, d - p);
                if (q == 0) throw new EndOfStreamException();
                p += q;
            }

            int l = d / 2,
                m = b + j / 2;

            for (i = 0; i < l; i++)
            {
                var n = i * 2;

                char h = (char)(buffer[n] | (buffer[n + 1] << 8));

                a[m + i] = h;
            }

            j += d;
        }

        position += j;

        return e / 2;
    }

    public int GetCount()
    {
        var count = stream.Read(buffer, 0, 4);

        if (count < 4) return -1;

        int value = buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);

        this.length = this.ReadInt32();
        // The byte length arrives as the low 32 bits followed by the high 32 bits.
        this.length |= (long)this.ReadInt32() << 32;
        this.position = 0;

        return value;
    }

    private int ReadInt32()
    {
        stream.Read(buffer, 0, 4);

        int value = buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);

        return value;
    }
}
