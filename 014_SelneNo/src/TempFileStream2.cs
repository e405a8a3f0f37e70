/*
 * Keeps the stream's bytes in 64 KiB arrays held in a list, with at most one chunk loaded into
 * currentChunk. Read, Write, WriteByte and the indexer reach bytes only through GetCurrentChunk,
 * which picks the chunk from Position. When Position moves into another chunk, the loaded one is
 * stored back into the list, compressed when compressChunks is set, and the target is
 * decompressed, reused or freshly allocated. Length is a high-water mark kept apart from the
 * stored bytes. CanSeek reports false, yet Position can be set freely and Seek accepts
 * SeekOrigin.Begin.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A stream that keeps its data in memory chunks, optionally compressed.
/// </summary>
internal sealed class TempFileStream2 : Stream
{
    private readonly bool compressChunks;

    /// <summary>
    /// Holds the highest end offset written, or the value given to SetLength; the chunks are never
    /// trimmed or extended to match it.
    /// </summary>
    private long length;

    private readonly List<byte[]> chunks;

    private byte[] currentChunk;

    private long position;

    /// <summary>
    /// Position p lives in chunk p / 65536 at offset p % 65536; for example, 70000 is chunk 1,
    /// offset 4464.
    /// </summary>
    private int chunkSize = 65536;

    /// <summary>
    /// -1 means no chunk is loaded yet, so the first GetCurrentChunk call stores nothing back.
    /// </summary>
    private int currentChunkIndex = -1;

    private byte[] singleByte = new byte[1];

    public TempFileStream2()
        : this(null, false)
    {
    }

    public TempFileStream2(byte[] data)
        : this(data, false)
    {
    }

    public TempFileStream2(bool compress)
        : this(null, compress)
    {
    }

    public TempFileStream2(byte[] data, bool compress)
    {
        this.chunks = new List<byte[]>(100);
        this.compressChunks = compress;
        if (data != null)
        {
            this.Write(data, 0, data.Length);
        }

        // Writing the initial data leaves Position at its end; resetting it makes reads start at
        // byte 0.
        this.Position = 0L;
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
            return false;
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
            return this.length;
        }
    }

    public sealed override long Position
    {
        get
        {
            return this.position;
        }

        set
        {
            this.position = value;
        }
    }

    public byte this[int index]
    {
        get
        {
            // As a side effect, Position ends at index + 1.
            this.Position = index;
            this.Read(this.singleByte, 0, 1);
            return this.singleByte[0];
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        // Reads stop at Length. A read that crosses a chunk edge is split: 10 bytes read from
        // 65530 copy 6 bytes from chunk 0, then 4 bytes from chunk 1.
        count = Math.Min(count, (int)(this.length - this.Position));
        int read = 0;
        do
        {
            int size = Math.Min(count, this.chunkSize - this.GetChunkOffset());
            Buffer.BlockCopy(this.GetCurrentChunk(), this.GetChunkOffset(), buffer, offset + read, size);
            count -= size;
            read += size;
            this.Position = this.Position + size;
        }
        while (count > 0);

        return read;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        if (origin == SeekOrigin.Begin)
        {
            this.Position = offset;
            return this.Position;
        }

        // Only absolute seeks are accepted.
        throw new NotSupportedException(StringTable.GetString(1522540804));
    }

    public override void SetLength(long value)
    {
        this.length = value;
    }

    public sealed override void Write(byte[] buffer, int offset, int count)
    {
        do
        {
            int size = Math.Min(count, this.chunkSize - this.GetChunkOffset());
            // Writing past Length extends it. Bytes skipped over read as zero, because chunks that
            // were never stored start as fresh arrays.
            this.length = Math.Max(this.length, this.Position + size);
            Buffer.BlockCopy(buffer, offset, this.GetCurrentChunk(), this.GetChunkOffset(), size);
            count -= size;
            offset += size;
            this.Position = this.Position + size;
        }
        while (count > 0);
    }

    public override int ReadByte()
    {
        int result;
        // Returns -1 at or past Length instead of reading.
        if (this.Position >= this.Length)
        {
            result = -1;
        }
        else
        {
            long pos = this.Position;
            result = this[(int)pos];
            // The indexer has already advanced Position, so this sets the same value again.
            this.Position = pos + 1L;
        }

        return result;
    }

    public override void WriteByte(byte value)
    {
        this.length = Math.Max(this.length, this.Position + 1L);
        this.GetCurrentChunk()[this.GetChunkOffset()] = value;
        this.Position = this.Position + 1L;
    }

    public override void Flush()
    {
    }

    public byte[] ToArray()
    {
        long savedPosition = this.Position;
        this.Position = 0L;
        // Length is cast to int, so this can copy at most int.MaxValue bytes; the caller's
        // Position is restored afterwards.
        byte[] result = new byte[this.Length];
        this.Read(result, 0, (int)this.Length);
        this.Position = savedPosition;
        return result;
    }

    protected override void Dispose(bool disposing)
    {
        this.chunks.Clear();
        this.currentChunk = null;
        base.Dispose(disposing);
    }

    private byte[] GetCurrentChunk()
    {
        int index = (int)(this.Position / this.chunkSize);
        // Missing chunks are padded in as null entries; a null entry means the chunk was never
        // stored, so it gets a new zero-filled array.
        while (this.chunks.Count <= index)
        {
            this.chunks.Add(null);
        }

        if (this.currentChunkIndex != index)
        {
            if (this.compressChunks)
            {
                // In compressed mode the list entry for the loaded chunk stays stale until the
                // stream leaves that chunk; every access goes through this method, so reads always
                // see currentChunk.
                if (this.currentChunk != null)
                {
                    this.chunks[this.currentChunkIndex] = CompressionStream.CompressBytes(this.currentChunk);
                }

                if (this.chunks[index] == null)
                {
                    this.currentChunk = new byte[this.chunkSize];
                }
                else
                {
                    this.currentChunk = CompressionStream.DecompressBytes(this.chunks[index]);
                }
            }
            else
            {
                // Without compression, the list and currentChunk share the same array once it has
                // been stored back.
                if (this.currentChunk != null)
                {
                    this.chunks[this.currentChunkIndex] = this.currentChunk;
                }

                if (this.chunks[index] == null)
                {
                    this.currentChunk = new byte[this.chunkSize];
                }
                else
                {
                    this.currentChunk = this.chunks[index];
                }
            }

            this.currentChunkIndex = index;
        }

        return this.currentChunk;
    }

    private int GetChunkOffset()
    {
        return (int)(this.Position % this.chunkSize);
    }
}
