/*
 * Presents a possibly compressed MemoryStream as a read-only, seekable stream of decoded bytes. It
 * decodes forward through one fixed-size block buffer instead of decoding everything at once.
 * Reads and seeks inside the current block only move the logical position. Moving forward pulls in
 * further blocks, and moving before the block restarts decoding from the beginning. Length is the
 * value given to the constructor, not a count of decoded bytes.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class LazyDecompressedStream : MemoryStream
{
    public LazyDecompressedStream(MemoryStream source, long length, bool compressed)
    {
        try
        {
            this.length = length;
            this.compressed = compressed;
            int smallBlock = 32768;
            int largeBlock = 131072;
            long largeThreshold = 614400L;
            // Block size is 32768 bytes, or 131072 when length exceeds 614400, and the buffer is
            // never larger than length. So length 10000 gives a 10000-byte buffer, and length 0
            // gives an empty buffer, making every read report end of stream.
            int blockSize = (length > largeThreshold) ? largeBlock : smallBlock;
            this.bufferSize = (int)Math.Min(this.length, (long)blockSize);
            this.source = source;
            this.Restart();
        }
        catch (Exception ex)
        {
            // Errors already of type BaseException pass through unchanged; any other failure is
            // wrapped in one.
            if (ex is BaseException)
            {
                throw;
            }
            throw new BaseException(StringTable.Get(1247471233), ex);
        }
    }

    private void Restart()
    {
        this.position = 0L;
        this.bufferStart = 0L;
        this.source.Position = 0L;
        if (this.buffer == null)
        {
            this.buffer = new byte[this.bufferSize];
        }
        // Only a compressed-mode reader is closed here; in raw mode the old reader is just
        // replaced.
        if (this.compressed && this.reader != null)
        {
            this.reader.Close();
        }
        Stream stream = this.compressed ? new InflateStream(this.source, CompressionDirection.Decompress, true) : this.source;
        this.reader = new ReadAheadStream(stream);
        // Fills the first block so position 0 is buffered unless the source is empty.
        this.bufferedCount = this.reader.Read(this.buffer, 0, this.bufferSize);
    }

    public override long Length
    {
        get
        {
            return this.length;
        }
    }

    public override long Position
    {
        get
        {
            return this.position;
        }
        set
        {
            this.MoveTo(value);
        }
    }

    private void MoveTo(long target)
    {
        if (this.IsBuffered(target))
        {
            this.position = target;
            return;
        }
        if (target < 0L)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(1247467062));
        }
        // The decoder only moves forward, so any target before the current block restarts from
        // offset 0 and reads up again.
        if (target < this.bufferStart)
        {
            this.Restart();
        }
        // Example with 32768-byte blocks: from block 0, a target of 70000 reads two more blocks
        // and stops at the one starting at 65536. A target past the end stops when bufferedCount
        // reaches 0, leaving position beyond the data so later reads return nothing.
        while (!this.IsBuffered(target) && this.bufferedCount > 0)
        {
            this.ReadNextBlock();
        }
        this.position = target;
    }

    private bool IsBuffered(long offset)
    {
        return this.bufferStart <= offset && offset < this.bufferStart + (long)this.bufferedCount;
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
            return false;
        }
    }

    public override void Close()
    {
        this.source.Close();
        this.reader.Close();
    }

    protected override void Dispose(bool disposing)
    {
        // Disposing also disposes the source stream passed to the constructor, so that stream
        // belongs to this object afterwards.
        this.source.Dispose();
        this.reader.Dispose();
        base.Dispose(disposing);
    }

    public override int Read(byte[] array, int offset, int count)
    {
        if (this.bufferedCount == 0)
        {
            return 0;
        }
        int requested = count;
        long total = 0L;
        int target = offset;
        while (requested > total)
        {
            // The buffer offset is measured from the start of the current block.
            int index = (int)(this.position - this.bufferStart);
            // Copies whatever is smaller: the rest of this block or the rest of the request. From
            // position 30000 in a 32768-byte first block, a 50000-byte request copies 2768 bytes,
            // loads the next block, then copies 47232.
            long chunk = Math.Min((long)(this.bufferedCount - index), (long)count - total);
            Array.Copy(this.buffer, (long)index, array, (long)target, chunk);
            this.position += chunk;
            total += chunk;
            target += (int)chunk;
            if (!this.IsBuffered(this.position))
            {
                this.ReadNextBlock();
            }
            // A block read of zero bytes means the decoder is exhausted, so the partial count is
            // returned.
            if (this.bufferedCount == 0)
            {
                return (int)total;
            }
        }
        return (int)total;
    }

    private int ReadNextBlock()
    {
        int read = this.reader.Read(this.buffer, 0, this.bufferSize);
        // bufferStart advances past the block just consumed before bufferedCount takes the new
        // block's size.
        this.bufferStart += (long)this.bufferedCount;
        this.bufferedCount = read;
        return read;
    }

    public override int ReadByte()
    {
        if (this.bufferedCount == 0)
        {
            return -1;
        }
        byte result = this.buffer[(int)(this.position - this.bufferStart)];
        this.position += 1L;
        if (!this.IsBuffered(this.position))
        {
            this.ReadNextBlock();
        }
        return (int)result;
    }

    public override byte[] GetBuffer()
    {
        // Returns a fresh full copy from ToArray, not the internal block buffer.
        return this.ToArray();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
        case SeekOrigin.Begin:
            this.MoveTo(offset);
            break;
        case SeekOrigin.Current:
            this.MoveTo(this.position + offset);
            break;
        case SeekOrigin.End:
            this.MoveTo(this.length + offset);
            break;
        }
        return this.position;
    }

    public override byte[] ToArray()
    {
        // Decodes the whole stream from the start and then seeks back, which can restart decoding
        // a second time to reach the saved position.
        long savedPosition = this.position;
        this.MoveTo(0L);
        byte[] array = new byte[this.length];
        if (this.length > 2147483647L)
        {
            this.ReadAllInto(array, this.length);
        }
        else
        {
            int read = 0;
            int total = 0;
            int expected = (int)this.length;
            while (total < expected)
            {
                read = this.Read(array, total, expected - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
            // A stream that ends before the declared length throws EndOfStreamException carrying
            // the expected and actual counts.
            if (total < expected)
            {
                throw new EndOfStreamException(string.Format(StringTable.Get(1247467019), expected, total));
            }
        }
        this.MoveTo(savedPosition);
        return array;
    }

    private void ReadAllInto(byte[] target, long count)
    {
        long copied = 0L;
        byte[] chunk = new byte[this.bufferSize];
        // Copies block-sized chunks at long offsets until count bytes are copied or a read returns
        // nothing.
        for (int read = this.Read(chunk, 0, this.bufferSize); copied < count; copied += (long)read)
        {
            if (read <= 0)
            {
                return;
            }
            Array.Copy(chunk, 0L, target, copied, (long)read);
            read = this.Read(chunk, 0, this.bufferSize);
        }
    }

    public override void Write(byte[] array, int offset, int count)
    {
        // The stream is read-only; every write path throws.
        throw new NotImplementedException(StringTable.Get(1247466969));
    }

    public override void WriteByte(byte value)
    {
        throw new NotImplementedException(StringTable.Get(1247466945));
    }

    public override void WriteTo(Stream stream)
    {
        throw new NotImplementedException(StringTable.Get(1247466925));
    }

    public override void SetLength(long value)
    {
        throw new NotImplementedException(StringTable.Get(1247466891));
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream reader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long position;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int bufferSize;

    /// <summary>
    /// Number of valid bytes in buffer; zero means the decoder has no more data.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bufferedCount;

    /// <summary>
    /// Decoded offset of buffer[0]; together with bufferedCount it defines the window IsBuffered
    /// checks.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long bufferStart;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly long length;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool compressed;
}
