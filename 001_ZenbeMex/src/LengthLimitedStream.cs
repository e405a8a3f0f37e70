using System;
using System.IO;
using System.Diagnostics;

/// <summary>
/// Stream that represents a sub-stream of a kind.
/// </summary>
internal sealed class LengthLimitedStream : anr
{
    /// <summary>
    /// The length of the sub-stream.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly int totalLength;
    /// <summary>
    /// Amount to be read from the stream.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int remaining;
    /// <summary>
    /// Initializes a new instance of the <see cref="LengthLimitedStream"/> class.
    /// </summary>
    /// <param name="stream">The underlying stream.</param>
    /// <param name="length">The length of the sub-stream.</param>
    /// <param name="chunkType">Type of the chunk.</param>
    internal LengthLimitedStream(Stream stream, int length, int chunkType) : base(stream, chunkType)
    {
        // A zero length is accepted and ends the chunk at once; only negative lengths throw.
        if (length <= 0)
        {
            if (length < 0)
                throw new ArgumentException(StringTable2.Lookup(-2077917638), StringTable2.Lookup(-2077917601));
            aefu();
        }

        totalLength = length;
        remaining = length;
    }
    /// <summary>
    /// Empty array used to return empty arrays.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly byte[] EmptyBytes = new byte[0];
    /// <summary>
    /// Gets the number of bytes remaining to be read from the substream.
    /// </summary>
    /// <returns>The number of bytes remaining to be read from the substream</returns>
    internal int GetRemainingCount()
    {
        return remaining;
    }
    /// <summary>
    /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
    /// </summary>
    /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
    public override int ReadByte()
    {
        // With one byte left, reading it finishes the chunk, so the end handling runs here instead
        // of after a decrement.
        if (remaining < 2)
        {
            if (remaining == 0)
                return -1;

            int value = aefr.ReadByte();
            // Running out of data before the declared length is an error, not a short read; the
            // message carries both the total and what was left.
            if (value < 0)
                throw new EndOfStreamException(StringTable2.Lookup(-2077917612) + totalLength + StringTable2.Lookup(-2077917574) + remaining);
            remaining = 0;
            // Skip the padding byte if any
            aefu();
            return value;
        }

        int valueFromStream = aefr.ReadByte();
        if (valueFromStream < 0)
            throw new EndOfStreamException(StringTable2.Lookup(-2077917612) + totalLength + StringTable2.Lookup(-2077917574) + remaining);

        remaining--;

        return valueFromStream;
    }
    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (remaining == 0)
            return 0;

        // Never reads past the sub-stream, even if the caller asks for more.
        int bytesToRead = Math.Min(count, remaining);
        int bytesRead = aefr.Read(buffer, offset, bytesToRead);
        if (bytesRead < 1)
            throw new EndOfStreamException(StringTable2.Lookup(-2077917612) + totalLength + StringTable2.Lookup(-2077917574) + remaining);

        remaining -= bytesRead;
        //After reading, check if done with this chunk - skip the padding byte if needed
        if (remaining == 0)
            aefu();

        return bytesRead;
    }
    /// <summary>
    /// Fills the specified buffer exactly or throws an exception.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    internal void ReadExact(byte[] buffer)
    {
        // The buffer must match what is left exactly, so this only works as a single read of the
        // whole remainder.
        if (remaining != buffer.Length)
            throw new ArgumentException(StringTable2.Lookup(-2077917594));
        if (remaining == 0)
            return;

        int chunkSize = aeft();
        // Refuses a remainder that is not below the value from aeft before allocating or reading.
        if (remaining >= chunkSize)
            throw new IOException(StringTable2.Lookup(-2077906581) + remaining + StringTable2.Lookup(-2077904399) + chunkSize);

        remaining -= Guard.CheckBuffer(aefr, buffer, 0, buffer.Length);
        if (remaining != 0)
            throw new EndOfStreamException(StringTable2.Lookup(-2077917612) + totalLength + StringTable2.Lookup(-2077917574) + remaining);

        // Skip the padding byte if any
        aefu();
    }
    /// <summary>
    /// Reads all remaining bytes in the substream.
    /// </summary>
    /// <returns></returns>
    internal byte[] ReadRemaining()
    {
        if (remaining == 0)
            return EmptyBytes;

        int chunkSize = aeft();
        if (remaining >= chunkSize)
            throw new IOException(StringTable2.Lookup(-2077906581) + remaining + StringTable2.Lookup(-2077904399) + chunkSize);

        // Allocates exactly the remainder; a zero remainder returns the shared empty array instead
        // of allocating.
        byte[] data = new byte[remaining];
        remaining -= Guard.CheckBuffer(aefr, data, 0, data.Length);
        if (remaining != 0)
            throw new EndOfStreamException(StringTable2.Lookup(-2077917612) + totalLength + StringTable2.Lookup(-2077917574) + remaining);

        // Skip the padding byte if any
        aefu();

        return data;
    }
}
