/*
 * Exposes a TiledBuffer<byte> as a seekable read/write Stream whose Length is the buffer's Count
 * and cannot be changed through SetLength. Read and Write walk the buffer's blocks from the
 * current position and copy each block slice to or from the caller's array, then advance the
 * position. ReadFrom and WriteTo instead move bytes between another stream and the buffer's
 * backing list at the current position. SyncRoot gives callers one shared lock object.
 */
using System;
using System.IO;

internal sealed class ByteSequenceStream : Stream, ISynchronizable
{
    private readonly TiledBuffer<byte> source;

    private long position;
    private readonly object syncRoot = new object();

    public ByteSequenceStream(TiledBuffer<byte> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671148));
        }

        this.source = source;
    }

    public object SyncRoot
    {
        get
        {
            return syncRoot;
        }
    }

    public override bool CanRead
    {
        get
        {
            return true;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return true;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return true;
        }
    }

    public override long Length
    {
        get
        {
            return source.Count;
        }
    }

    public override long Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // available caps the copy at the bytes left after Position. For example, Count 100,
        // Position 90 and count 20 give 10.
        int available = Math.Min(count, source.Count - (int)Position);
        foreach (SourceRegion<byte> region in source.EnumerateBlocks((int)Position, available, true, false))
        {
            int length = Math.Min(count, (int)region.Length);
            ArrayHelper2.CopyArrayRange(region.Items, region.Offset, buffer, offset, length);
            // The destination offset advances by each copied slice, so consecutive blocks land
            // back to back in the caller's buffer.
            offset += length;
        }

        // Position moves by the same amount the method returns.
        Position += available;
        return available;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Unlike Read, Write does not cap count by Length, and it passes false rather than true as
        // the third argument to EnumerateBlocks.
        foreach (SourceRegion<byte> region in source.EnumerateBlocks((int)Position, count, false, false))
        {
            int length = Math.Min(count, (int)region.Length);
            ArrayHelper2.CopyArrayRange(buffer, offset, region.Items, region.Offset, length);
            offset += length;
        }

        Position += count;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        SeekOrigin seekOrigin = origin;
        switch (seekOrigin)
        {
            case SeekOrigin.Begin:
            {
                Position = offset;
                break;
            }

            case SeekOrigin.Current:
            {
                Position += offset;
                break;
            }

            case SeekOrigin.End:
            {
                // End-relative offsets count back from Length. With Length 100 and offset -10,
                // Position becomes 90.
                Position = Length + offset;
                break;
            }

            default:
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109670939));
            }
        }

        return Position;
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Flush()
    {
    }

    public int ReadFrom(Stream stream, int count)
    {
        // The byte count read comes back from ArrayHelper2.ReadFromStream, but Position always
        // advances by the requested count, whatever that result is.
        int result = ArrayHelper2.ReadFromStream(stream, source.GetBackingList(), (int)Position, count);
        Position += count;
        return result;
    }

    public void WriteTo(Stream stream, int count)
    {
        ArrayHelper2.WriteToStream(stream, source.GetBackingList(), (int)Position, count);
        Position += count;
        // Dispose is called right after the copy, so WriteTo should be the last operation made on
        // this instance.
        Dispose();
    }
}
