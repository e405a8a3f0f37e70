/*
 * Decodes signed counts from a MemoryStream through a BitReader2 it owns and disposes at most
 * once.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class SignedShortReader : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BitReader2 reader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    internal SignedShortReader(MemoryStream d)
    {
        reader = new BitReader2(d, false);
    }

    public void Dispose()
    {
        if (!disposed)
        {
            reader.Dispose();
            disposed = true;
        }
    }

    /// <summary>
    /// Counts true results from cefh up to the first false. A nonzero count then reads one more
    /// result and negates the count when it is true. For example, true, true, false, true gives -2,
    /// while an initial false gives 0 with no sign read.
    /// </summary>
    internal short ReadSignedShort()
    {
        short b = 0;
        while (reader.cefh())
        {
            b += 1;
        }

        if (b > 0 && reader.cefh())
        {
            b *= -1;
        }

        return b;
    }
}
