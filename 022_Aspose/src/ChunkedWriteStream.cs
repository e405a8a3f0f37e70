/*
 * Write-only stream that lays logical bytes onto a wrapped stream in chunks of 32767 payload
 * bytes. Each chunk adds 12 bytes of overhead in the wrapped stream, 8 of them ahead of its data,
 * so logical and physical positions differ. Write hands data to lya and marks the stream dirty,
 * and Flush calls lyb before flushing the wrapped stream. The Position getter and setter convert
 * between the two positions, counting from where the wrapped stream stood at construction. Reading
 * is not supported.
 */
using System;
using System.IO;

#pragma warning disable 108

internal sealed partial class ChunkedWriteStream : Stream, dlo
{
    readonly StreamWrapper baseStream;

    /// <summary>
    /// Wrapped-stream offset taken at construction; every logical position is measured from here.
    /// </summary>
    readonly long startPosition;

    /// <summary>
    /// Largest logical position ever assigned through the Position setter.
    /// </summary>
    long maxPosition;

    bool isDirty;

    int bufferOffset;

    /// <summary>
    /// Room for one 32767-byte chunk payload plus 4 more bytes.
    /// </summary>
    readonly byte[] chunkBuffer = new byte[32771];

    sealed class ChunkState
    {
        private int size;

        private long offset;

        private bool isWritten;
    }

    public ChunkedWriteStream(StreamWrapper stream)
    {
        baseStream = stream;
        startPosition = stream.Position;
        maxPosition = 0L;
        isDirty = false;
    }

    public override bool CanRead
    {
        get
        {
            return false;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return baseStream.CanSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return baseStream.CanWrite;
        }
    }

    public override long Length
    {
        get
        {
            return baseStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            // Buffered bytes are counted, plus 4, as if already written, so pending data shows up
            // in the position.
            long rawPosition = baseStream.Position + (bufferOffset > 0 ? bufferOffset + 4 : 0) - startPosition;
            long chunkCount = rawPosition / 32779L;
            long result = rawPosition - chunkCount * 12L;
            // Physical offset 40020 holds one full 32779-byte chunk, which removes 12. The
            // 7241-byte remainder removes 8 more, giving logical position 40000.
            if (rawPosition % 32779L > 0L)
            {
                result -= 8L;
            }

            return result;
        }

        set
        {
            if (value < 0L)
            {
                throw new System.ArgumentOutOfRangeException(StringTable.szd(1625595211));
            }

            long chunkIndex = value / 32767L;

            // Value 40000 falls in chunk 1, so the physical position is start + 40000 + 8 + 12 =
            // start + 40020, the inverse of the getter.
            baseStream.Position = startPosition + value + 8L + chunkIndex * 12L;

            if (maxPosition < value)
            {
                maxPosition = value;
            }
        }
    }

    public override void Flush()
    {
        // If nothing was written since the last flush, both lyb and the wrapped flush are skipped.
        if (!isDirty)
        {
            return;
        }

        lyb();

        isDirty = false;
        baseStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (count <= 0)
        {
            return;
        }

        lya(buffer, offset, count);
        isDirty = true;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                {
                    Position = offset;
                    break;
                }
            case SeekOrigin.Current:
                {
                    Position = Position + offset;
                    break;
                }
            case SeekOrigin.End:
                {
                    Position = Length + offset;
                    break;
                }
            default:
                {
                    throw new System.ArgumentOutOfRangeException(StringTable.szd(1625595206));
                }
        }

        return Position;
    }

    public override void SetLength(long value)
    {
    }
}

#pragma warning restore 108
