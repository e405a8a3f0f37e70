/*
 * Serves one fixed-size block of a wrapped stream, picked by a block index, and caches it in a
 * byte array after the first read. Blocks are offset by one: index -1 reads from offset 0 and
 * index 0 reads from offset size. When HasNextBlock is false (no stream, a size of 64, or a block
 * that starts at or past the end), the block comes back as zeros. AllocateBuffer and FillBuffer
 * instead supply a fresh zero or 0xFF block and set the finished flag. Disposal resets the fields
 * once, under a lock.
 */
using System;
using System.IO;

internal sealed class ChunkStream : IDisposable
{
    private readonly Stream stream;
    private bool isFinished;
    private ChunkHeader header;
    private int size;
    private byte[] buffer;
    private bool disposed;
    private readonly object syncRoot = new object();
    /// <summary>
    /// Starts at -1 so that, with the one-block offset in ReadBuffer and HasNextBlock, the first
    /// read covers bytes 0 to size-1 of the stream.
    /// </summary>
    private int index = -1;

    public ChunkStream(int size, Stream stream)
    {
        SetSize(size);
        this.stream = stream;
    }

    public bool GetIsFinished()
    {
        return this.isFinished;
    }

    public void SetIsFinished(bool value)
    {
        this.isFinished = value;
    }

    public bool HasNextBlock()
    {
        if (this.stream == null || GetSize() == 64)
        {
            return false;
        }

        // This equals (index + 1) * size < Length, so it is true when the block ReadBuffer would
        // read starts inside the stream. With size 16, index -1 and Length 10, it tests 0 < 10 and
        // is true; index 0 tests 16 < 10 and is false.
        return GetIndex() * GetSize() + GetSize() < this.stream.Length;
    }

    internal ChunkHeader GetHeader()
    {
        return this.header;
    }

    internal void SetHeader(ChunkHeader value)
    {
        this.header = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public int GetSize()
    {
        return this.size;
    }

    private void SetSize(int value)
    {
        this.size = value;
    }

    /// <summary>
    /// After the first call the cached array is returned, so a later SetIndex does not cause a new
    /// read unless something replaces or clears the buffer.
    /// </summary>
    public byte[] ReadBuffer()
    {
        if (this.buffer != null)
        {
            return this.buffer;
        }

        this.buffer = new byte[GetSize()];
        if (!HasNextBlock())
        {
            return this.buffer;
        }

        // The offset is size + index * size, computed in long so a large index does not overflow
        // int. With size 16 and index 2, the seek is to 48.
        this.stream.Seek(GetSize() + (long)GetIndex() * GetSize(), SeekOrigin.Begin);
        this.stream.Read(this.buffer, 0, GetSize());
        return this.buffer;
    }

    public void AllocateBuffer()
    {
        this.buffer = new byte[GetSize()];
        SetIsFinished(true);
    }

    /// <summary>
    /// Replaces any cached block with size bytes that are all 255 and marks the chunk finished, the
    /// same way AllocateBuffer does with zeros.
    /// </summary>
    public void FillBuffer()
    {
        this.buffer = new byte[GetSize()];
        for (int i = 0; i < GetSize(); i++)
        {
            this.buffer[i] = 255;
        }

        SetIsFinished(true);
    }

    /// <summary>
    /// Runs its reset at most once. The finally block sets disposed even if the reset throws, and
    /// the reset leaves index -2 and size 0.
    /// </summary>
    private void DisposeResources(bool disposing)
    {
        try
        {
            if (this.disposed)
            {
                return;
            }

            lock (this.syncRoot)
            {
                this.buffer = null;
                SetIsFinished(false);
                SetIndex(-2);
                SetSize(0);
            }
        }
        finally
        {
            this.disposed = true;
        }
    }

    void IDisposable.Dispose()
    {
        DisposeResources(true);
        GC.SuppressFinalize(this);
    }
}
