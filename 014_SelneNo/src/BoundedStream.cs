/*
 * Wraps a stream and tracks a window that starts at the stream's position when wrapped and ends at
 * its length at that moment. Its own start, end and current positions are updated as calls pass
 * through. Every Read, Write, Seek, Flush and SetLength call is forwarded to the base stream with
 * the caller's arguments unchanged. The window values only follow what each call would do, and the
 * end widens when writes run past it. Length and Position report the base stream directly, while
 * GetWindowLength gives the tracked window size.
 */
using System.IO;

internal sealed class BoundedStream : System.IO.Stream
{
    private System.IO.Stream baseStream;
    private long endPosition;
    private long startPosition;
    private long currentPosition;
    public BoundedStream(System.IO.Stream stream)
    {
        baseStream = stream;
        // The base stream must support Position and Length, so a non-seekable stream makes this
        // constructor throw NotSupportedException.
        startPosition = currentPosition = stream.Position;
        endPosition = stream.Length;
    }

    internal System.IO.Stream GetBaseStream()
    {
        return baseStream;
    }
    public override bool CanRead { get { return baseStream.CanRead; } }
    public override bool CanSeek { get { return baseStream.CanSeek; } }
    public override bool CanWrite { get { return baseStream.CanWrite; } }
    public override long Length { get { return baseStream.Length; } }

    internal long GetWindowLength()
    {
        return endPosition - startPosition;
    }
    public override long Position { get { return baseStream.Position; } set { baseStream.Position = value; } }
    public override void Flush()
    {
        baseStream.Flush();
    }
    public override int Read(byte[] buffer, int offset, int count)
    {
        // The tracked position advances by at most the bytes left in the window. With endPosition
        // 10, currentPosition 8 and count 5, available is 2 and currentPosition becomes 10.
        long available = endPosition - currentPosition;
        if (available > count)
        {
            available = count;
        }
        if (available > 0)
        {
            currentPosition += available;
        }
        return (int)baseStream.Read(buffer, offset, count);
    }
    public override int ReadByte()
    {
        if (currentPosition < endPosition)
        {
            currentPosition++;
        }
        return baseStream.ReadByte();
    }
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        switch (origin)
        {
            case System.IO.SeekOrigin.Begin:
                long beginTarget = startPosition + offset;
                // Begin targets are measured from startPosition, and a negative offset leaves
                // currentPosition unchanged.
                if (offset >= 0 && beginTarget >= startPosition)
                {
                    currentPosition = beginTarget;
                }
                break;
            case System.IO.SeekOrigin.Current:
                long currentTarget = currentPosition + offset;
                // A target before startPosition is ignored: at 102 with start 100, Seek(-5,
                // Current) keeps 102.
                if (currentTarget >= startPosition)
                {
                    currentPosition = currentTarget;
                }
                break;
            case System.IO.SeekOrigin.End:
                long endTarget = endPosition + offset;
                if (endTarget >= startPosition)
                {
                    currentPosition = endTarget;
                }
                break;
        }
        return (long)baseStream.Seek(offset, origin);
    }
    public override void SetLength(long value)
    {
        // Setting length 30 on a window starting at 100 puts endPosition at 130, so
        // GetWindowLength returns 30.
        endPosition = startPosition + value;
        baseStream.SetLength(value);
    }
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writing past the window end moves the end with it: end 50, current 48 and count 5 give
        // current and end 53.
        long newPosition = currentPosition + count;
        if (newPosition >= 0)
        {
            if (newPosition > endPosition)
            {
                endPosition = newPosition;
            }
            currentPosition = newPosition;
        }
        baseStream.Write(buffer, offset, count);
    }
    public override void WriteByte(byte value)
    {
        if (currentPosition >= endPosition)
        {
            endPosition = currentPosition + 1;
        }
        currentPosition++;
        baseStream.WriteByte(value);
    }
}
