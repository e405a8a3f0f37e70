/*
 * Takes the text and current position from a source stream and sends every write into a ByteBuffer
 * that starts at that position. ReadInto copies the buffered bytes out only when the position is
 * at the end of the buffer. Whether the copy succeeds or fails, it then rewinds the buffer through
 * Flush. GetCapacity is not supported.
 */
using System;

/// <summary>
/// Buffers the bytes written through an <see cref="IByteStream"/>.
/// </summary>
internal sealed class StreamAdapter : IByteStream
{
    private readonly string text;
    private readonly ByteBuffer buffer;

    private StreamAdapter(IByteStream source)
    {
        text = source.GetText();
        buffer = new ByteBuffer(source.GetPosition());
    }

    public static StreamAdapter Create(IByteStream source)
    {
        return new StreamAdapter(source);
    }

    public string GetText()
    {
        return text;
    }

    public int GetCapacity()
    {
        throw new NotSupportedException();
    }

    public int GetPosition()
    {
        return buffer.GetPosition();
    }

    public void WriteByte(byte val)
    {
        buffer.WriteByte(val);
    }

    public void WriteChunk(byte[] src, int srcOfs, int srcLen)
    {
        buffer.Write(src, srcOfs, srcLen);
    }

    public int ReadInto(byte[] dst, int dstCap)
    {
        try
        {
            // If the position is not at the end of the buffer, the read is refused.
            if (GetPosition() != buffer.GetLength())
                throw new InvalidOperationException(StringTable2.Lookup(-2077999396));
            return buffer.ReadInto(dst, dstCap);
        }
        finally
        {
            // The rewind runs even when the check above throws, so the buffer always ends up
            // rewound.
            Flush();
        }
    }

    public void Flush()
    {
        buffer.Rewind();
    }
}
