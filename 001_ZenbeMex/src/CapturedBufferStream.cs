/*
 * Exposes a slice of a byte array as a read-only stream and copies into an IByteBuffer either all
 * of it, all but its last bytes, or only its last bytes.
 */
using System;
using System.IO;
internal sealed class CapturedBufferStream : MemoryStream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int origin;
    /// <summary>
    /// The stream is not writable, and its buffer is publicly visible so GetBuffer works. GetBuffer
    /// returns the whole array, not the slice, so origin is kept to offset into it.
    /// </summary>
    internal CapturedBufferStream(byte[] buffer, int index, int count) : base(buffer, index, count, false, true)
    {
        origin = index;
    }
    public void WriteToSink(IByteBuffer sink)
    {
        WriteTo(new StreamTarget(sink));
    }
    internal void WriteTrimmedTail(IByteBuffer sink, int trimCount)
    {
        byte[] buffer = GetBuffer();
        int length = Convert.ToInt32(Length);
        // E.g. origin 4, Length 10 and trimCount 2 write array bytes 4 to 11, dropping the slice's
        // last two bytes.
        sink.Write(buffer, origin, length - trimCount);
    }
    internal void WriteLastBytes(IByteBuffer sink, int count)
    {
        byte[] buffer = GetBuffer();
        int length = Convert.ToInt32(Length);
        // E.g. origin 4, Length 10 and count 3 write array bytes 11 to 13.
        sink.Write(buffer, origin + length - count, count);
    }
}
