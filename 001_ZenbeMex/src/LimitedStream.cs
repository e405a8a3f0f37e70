/*
 * Wraps a stream and counts down the bytes it returns, throwing CorruptedDataException once more
 * than the limit has been read. End-of-stream reads never change the count. Reading exactly the
 * limit is allowed and leaves GetRemaining at 0.
 */
using System.Diagnostics;
using System.IO;

internal sealed class LimitedStream : ReadOnlyStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream stream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long remaining;

    internal LimitedStream(Stream stream, long limit)
    {
        this.stream = stream;
        remaining = limit;
    }

    internal long GetRemaining()
    {
        return remaining;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int read = stream.Read(buffer, offset, count);
        if (read > 0)
        {
            // The bytes are already in buffer when this throws. Example: with a limit of 10, reads
            // of 6 and then 5 leave 4 and then -1, which throws.
            if ((remaining -= read) < 0)
                throw new CorruptedDataException(StringTable.GetString(1246204230));
        }

        return read;
    }

    public override int ReadByte()
    {
        int value = stream.ReadByte();
        if (value >= 0)
        {
            var self = this;
            // A single byte costs one; at 0 remaining, the next byte brings the count to -1 and
            // throws.
            long left = remaining - 1;
            self.remaining = left;
            if (left < 0)
                throw new CorruptedDataException(StringTable.GetString(1246204230));
        }

        return value;
    }
}
