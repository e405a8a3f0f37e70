/*
 * Encodes signed short values as unary runs of one-bits through a BitWriter2 over a caller's
 * MemoryStream. WriteEndMarker flushes that writer, and Dispose releases it only once.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class BitWriter3 : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BitWriter2 writer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    internal BitWriter3(MemoryStream stream)
    {
        writer = new BitWriter2(stream, false);
    }

    public void Dispose()
    {
        if (!disposed)
        {
            writer.Dispose();
            disposed = true;
        }
    }

    /// <summary>
    /// Zero costs a single 0 bit. Any other value writes |value| one-bits, a 0 terminator, then a
    /// sign bit. For example, -3 writes 1110 then 1 and returns 5, the number of bits written.
    /// </summary>
    internal int WriteRunLength(short value)
    {
        if (value == 0)
        {
            writer.WriteBit(false);
            return 1;
        }

        bool negative = value < 0;
        int length = negative ? -value : value;
        for (int i = 0; i < length; i++)
        {
            writer.WriteBit(true);
        }

        writer.WriteBit(false);
        writer.WriteBit(negative);
        return length + 2;
    }

    internal void WriteEndMarker()
    {
        this.writer.Flush();
    }
}
