/*
 * Keeps the stream's bytes in a list of equal-sized byte arrays (chunks), so the length is a long
 * and is not limited to the size of one array. Read, Write and WriteTo each turn the long position
 * into a chunk index and offset through GetBuffer, and copy no further than the end of that chunk
 * on each pass of their loop. Write and SetLength first grow the chunk list through
 * EnsureCapacity, so every position below the target length has a chunk behind it. Chunks are only
 * released on dispose, which clears the list; after that, every member that calls CheckDisposed
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents a stream that is backed by buffered memory 
/// </summary>
/// <remarks>
/// <para>This class is an alternative to the standard <see cref="System.IO.MemoryStream">MemoryStream</see> in the case when you need to use big streams (bigger then 2Gb) in memory</para>
/// </remarks>
internal sealed class ChunkedMemoryStream : Stream
{
    /// <summary>
    /// Chunk i covers positions i*_bufferSize through (i+1)*_bufferSize-1. The constructor assigns
    /// this field again with a new empty list.
    /// </summary>
    readonly List<byte[]> _buffers = new List<byte[]>();
    readonly int _bufferSize;
    /// <summary>
    /// Logical length. It can be smaller than the allocated chunk space, for example after
    /// SetLength shrinks the stream.
    /// </summary>
    long _length;
    /// <summary>
    /// Seek can move this past _length. Read then returns 0, and Write fills chunks up to the new
    /// end.
    /// </summary>
    long _position;
    bool _disposed;

    /// <summary>
    /// One-byte scratch array that every ReadByte call reuses, so ReadByte allocates nothing.
    /// </summary>
    readonly byte[] _byteBuffer = new byte[1];
    /// <summary>
    /// Initiate stream with specified <paramref name="bufferSize">buffer</paramref> size
    /// </summary>
    /// <param name="bufferSize">Size of the segments that allocates this stream.</param>
    public ChunkedMemoryStream(int bufferSize = 32768)
    {
        // A zero size would make GetBuffer and EnsureCapacity divide by zero.
        if (bufferSize <= 0)
            throw new ArgumentOutOfRangeException(nameof(bufferSize));

        _bufferSize = bufferSize;
        _buffers = new List<byte[]>();
    }

    public override bool CanRead
    {
        // The capability properties return false after dispose instead of throwing.
        get { return !_disposed; }
    }

    public override bool CanSeek
    {
        get { return !_disposed; }
    }

    public override bool CanWrite
    {
        get { return !_disposed; }
    }

    public override long Length
    {
        get
        {
            this.CheckDisposed();
            return _length;
        }
    }

    public override long Position
    {
        get
        {
            this.CheckDisposed();
            return _position;
        }
        set
        {
            // The setter goes through Seek, so a negative value throws IOException and does not
            // leave the position negative.
            this.Seek(value, SeekOrigin.Begin);
        }
    }

    public override void Flush()
    {
        // Writes go straight into the chunks, so Flush has nothing to push and only checks for
        // dispose.
        this.CheckDisposed();
    }

    public override int ReadByte()
    {
        int readByte = this.Read(_byteBuffer, 0, 1);
        // Read returns 0 at or past the end, and ReadByte maps that to -1.
        return readByte != 1 ? -1 : _byteBuffer[0];
    }

    public override int Read(byte[] array, int index, int count)
    {
        this.CheckDisposed();
        ValidateBufferArguments(array, index, count);

        long localPosition = _position;
        // Bytes to read are capped by what remains. For example, with _length 100, _position 90
        // and count 50 the result is 10. When the position is past the length the value is
        // negative and the loop does not run.
        int nbytes = (int)Math.Min(count, _length - localPosition);
        int nread = 0;

        while (nbytes > 0)
        {
            byte[] localBuffer;
            int localBufferOffset;
            GetBuffer(localPosition, out localBuffer, out localBufferOffset);
            // The copy stops at the chunk boundary. With 32768-byte chunks and an offset of 32760,
            // at most 8 bytes are copied on this pass, and the next pass starts at offset 0 of the
            // next chunk.
            int bytesToCopy = (int)Math.Min(nbytes, localBuffer.Length - localBufferOffset);

            Buffer.BlockCopy(localBuffer, localBufferOffset, array, index, bytesToCopy);

            nbytes -= bytesToCopy;
            index += bytesToCopy;
            nread += bytesToCopy;

            localPosition += bytesToCopy;
        }

        // The position is stored only after all copies, so it moves by exactly nread.
        _position = localPosition;

        return nread;
    }

    public override void Write(byte[] array, int index, int count)
    {
        this.CheckDisposed();
        ValidateBufferArguments(array, index, count);

        long localPosition = _position;
        int size;
        // Chunks must exist up to this end before any copy. If the position was past the length,
        // the gap bytes read back as whatever the chunks hold: zeros in chunks added here.
        long end = localPosition + count;
        EnsureCapacity(end);

        int nbytes = count;

        while (nbytes > 0)
        {
            byte[] localBuffer;
            int localBufferOffset;

            GetBuffer(localPosition, out localBuffer, out localBufferOffset);
            size = Math.Min(nbytes, localBuffer.Length - localBufferOffset);
            Buffer.BlockCopy(array, index, localBuffer, localBufferOffset, size);

            index += size;
            nbytes -= size;

            localPosition += size;
        }

        _position = localPosition;
        // A write inside the existing data never shortens the length.
        _length = Math.Max(_length, end);
    }

    public override long Seek(long offset, SeekOrigin loc)
    {
        this.CheckDisposed();

        long origin;
        switch (loc)
        {
            case SeekOrigin.Begin:
                origin = offset;
                break;
            case SeekOrigin.Current:
                origin = _position + offset;
                break;
            case SeekOrigin.End:
                // With a negative offset, an End seek counts back from the logical length.
                origin = _length + offset;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(loc));
        }

        // Only targets before the start are rejected. Seeking past the end is allowed.
        if (origin < 0)
            throw new IOException("Attempt to move before the beginning of the stream.");
        return _position = origin;
    }

    public override void SetLength(long length)
    {
        this.CheckDisposed();

        if (length < 0)
            throw new ArgumentOutOfRangeException(nameof(length));

        // Growing the length allocates chunks. Shrinking it keeps the chunks already allocated,
        // along with their bytes.
        EnsureCapacity(length);
        _length = length;

        // The position is clamped so it is never left past the new length.
        if (_position > length) //Truncate stream
            _position = length;
    }

    /// <summary>
    /// Writes the specified buffer to the specified stream
    /// </summary>
    /// <param name="stream">Stream to write the buffer to</param>
    public void WriteTo(Stream stream)
    {
        CheckDisposed();
        if (stream == null)
            throw new ArgumentNullException(nameof(stream));

        // WriteTo copies from the current position, not from the start, and leaves the position at
        // the end.
        var currentPosition = _position;
        var remained = _length - currentPosition;

        while (remained > 0)
        {
            byte[] localBuffer;
            int localBufferOffset;

            GetBuffer(currentPosition, out localBuffer, out localBufferOffset);
            // Each write to the target stream stops at a chunk boundary, the same way Read does.
            var chunkSize = (int) Math.Min(remained, localBuffer.Length - localBufferOffset);

            stream.Write(localBuffer, localBufferOffset, chunkSize);
            remained -= chunkSize;

            currentPosition += chunkSize;
        }

        _position = currentPosition;
    }

    protected override void Dispose(bool disposing)
    {
        if (_disposed) return;

        // Clearing drops the chunk references. The flag then makes every later checked call throw
        // ObjectDisposedException.
        _buffers.Clear();
        _disposed = true;

        base.Dispose(disposing);
    }

    private static void ValidateBufferArguments(byte[] array, int offset, int count)
    {
        if (array == null)
            throw new ArgumentNullException(nameof(array));

        // An offset equal to array.Length passes when count is 0.
        if (offset > array.Length)
            throw new ArgumentOutOfRangeException(nameof(offset));
        
        if (count > array.Length - offset)
            throw new ArgumentOutOfRangeException(nameof(count));
    }

    private void EnsureCapacity(long length)
    {
        // numberOfBuffers holds the chunk size in bytes, not a count.
        int numberOfBuffers = _bufferSize;
        // Ceiling division. A length of 70000 with 32768-byte chunks gives 2.14, rounded up to 3
        // chunks. A length of 0 gives 0.
        int numberOfBuffersNeeded = (int)Math.Ceiling((double)length / (double)numberOfBuffers);

        // The list only grows here. Chunks are never removed or reallocated.
        while (_buffers.Count < numberOfBuffersNeeded)
        {
            _buffers.Add(new byte[numberOfBuffers]);
        }
    }

    private void GetBuffer(long position, out byte[] buffer, out int offset)
    {
        // For example, position 70000 with 32768-byte chunks gives chunk index 2 and offset 70000
        // - 65536 = 4464.
        int bufferIndex = (int)(position / _bufferSize);
        buffer = _buffers[bufferIndex];
        offset = (int)(position % _bufferSize);
    }

    private void CheckDisposed()
    {
        if (_disposed)
            throw new ObjectDisposedException("The stream being used has been closed.");
    }
}
