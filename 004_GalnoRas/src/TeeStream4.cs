/*
 * A write-only stream that copies every buffer write and single byte to two underlying streams,
 * writing to the first before the second, and closes both when it is closed.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class TeeStream4 : WriteOnlyStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream second;

    public TeeStream4(Stream first, Stream second)
    {
        this.first = first;
        this.second = second;
    }

    public override void Close()
    {
        this.first.Close();
        this.second.Close();
    }

    public override void Write(byte[] buffer, Int32 offset, Int32 count)
    {
        // Both streams receive the same buffer range, so a count of 10 writes 10 bytes to each.
        this.first.Write(buffer, offset, count);
        this.second.Write(buffer, offset, count);
    }

    public override void WriteByte(Byte value)
    {
        this.first.WriteByte(value);
        this.second.WriteByte(value);
    }
}
