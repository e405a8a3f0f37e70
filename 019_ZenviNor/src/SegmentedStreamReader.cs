/*
 * Tracks a read position over a stream together with a buffered window, and skips or rewinds
 * through it. Fields are exposed through plain getters and setters. ReadBytesFrom and TryRewindTo
 * act on the reader passed in, not on the instance they are called on. Skips are served from the
 * buffered bytes first, then by seeking the base stream, with totalRead counting every byte passed
 * over.
 */
using System;
using System.IO;

sealed class SegmentedStreamReader : IDisposable
{
    private Stream baseStream;
    private byte[] originalBuffer;
    private byte[] currentBuffer;
    private ulong currentOffset;
    private ulong startOffset;
    private uint bufferRemaining;
    private long totalRead;
    private uint pendingCount;
    private ReadState readState;

    /// <summary>
    /// Reports 0 when no base stream is set.
    /// </summary>
    public ulong GetStreamLength()
    {
        if (GetBaseStream() != null)
        {
            return (ulong)GetBaseStream().Length;
        }

        return 0;
    }

    public uint GetBufferRemaining()
    {
        return bufferRemaining;
    }

    public void SetBufferRemaining(uint bufferRemaining)
    {
        this.bufferRemaining = bufferRemaining;
    }

    public long GetTotalRead()
    {
        return totalRead;
    }

    public void SetTotalRead(long totalRead)
    {
        this.totalRead = totalRead;
    }

    public uint GetPendingCount()
    {
        return pendingCount;
    }

    public void SetPendingCount(uint pendingCount)
    {
        this.pendingCount = pendingCount;
    }

    public ulong GetCurrentOffset()
    {
        return currentOffset;
    }

    public void SetCurrentOffset(ulong currentOffset)
    {
        this.currentOffset = currentOffset;
    }

    public ulong GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(ulong startOffset)
    {
        this.startOffset = startOffset;
    }

    public byte[] GetCurrentBuffer()
    {
        return currentBuffer;
    }

    public void SetCurrentBuffer(byte[] currentBuffer)
    {
        this.currentBuffer = currentBuffer;
    }

    public byte[] GetOriginalBuffer()
    {
        return originalBuffer;
    }

    public void SetOriginalBuffer(byte[] originalBuffer)
    {
        this.originalBuffer = originalBuffer;
    }

    public Stream GetBaseStream()
    {
        return baseStream;
    }

    public void SetBaseStream(Stream baseStream)
    {
        this.baseStream = baseStream;
    }

    public ReadState GetReadState()
    {
        return readState;
    }

    public void SetReadState(ReadState readState)
    {
        this.readState = readState;
    }

    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Seeks relative to the current position and reports the requested distance, not the distance
    /// actually moved; returns -1 when there is no base stream.
    /// </summary>
    public long SkipForward(long ofs)
    {
        if (GetBaseStream() != null)
        {
            GetBaseStream().Seek(ofs, SeekOrigin.Current);
            return ofs;
        }
        return -1;
    }

    /// <summary>
    /// Seeks to an absolute position; returns false only when no base stream is set.
    /// </summary>
    public bool TrySeekTo(long to)
    {
        if (GetBaseStream() != null)
        {
            GetBaseStream().Seek(to, SeekOrigin.Begin);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Skips n bytes and returns how many were passed over. Example: with 100 bytes buffered, n =
    /// 30 moves currentOffset by 30, leaves 70 buffered and returns 30.
    /// </summary>
    public long ReadBytesFrom(SegmentedStreamReader stream, long n)
    {
        long write_size = 0;
        long ofs = 0;

        if (((long)stream.GetBufferRemaining()) >= n)
        {
            stream.currentOffset += (ulong)n;
            stream.SetBufferRemaining(stream.GetBufferRemaining() - (uint)n);
            write_size += n;
            stream.totalRead += write_size;
            return write_size;
        }

        // Once at end of stream, only the buffered bytes remain to skip, so the result can be
        // below n.
        if (stream.GetReadState() == ReadState.EndOfStream)
        {
            write_size += stream.GetBufferRemaining();
            stream.SetCurrentOffset(stream.GetCurrentOffset() + stream.GetBufferRemaining());
            stream.SetBufferRemaining(0);
            stream.SetTotalRead(stream.GetTotalRead() + write_size);
            return write_size;
        }

        long remaining = n;

        // Draining the buffer puts currentOffset back at startOffset, since no buffered bytes
        // remain.
        if (stream.GetBufferRemaining() > 0)
        {
            write_size += stream.bufferRemaining;
            stream.currentOffset = stream.startOffset;
            remaining -= stream.GetBufferRemaining();
            stream.SetBufferRemaining(0);
        }

        while (remaining > 0)
        {
            long before = stream.baseStream.Position;
            ofs = stream.SkipForward(remaining);
            long length = stream.baseStream.Length;

            // Reaching or passing the end counts only the bytes up to it: at position 90 of 100
            // with 30 to skip, 10 are added and the state becomes EndOfStream.
            if (before + ofs >= length)
            {
                write_size += Math.Max(0, length - before);
                stream.readState = ReadState.EndOfStream;
                stream.totalRead += write_size;
                return write_size;
            }

            // SkipForward reports the full distance, so after a seek that stays inside the stream,
            // remaining drops to zero and the loop ends.
            remaining -= ofs;
            write_size += ofs;
        }

        stream.totalRead += write_size;
        return write_size;
    }

    /// <summary>
    /// Drops the buffered window and seeks to absolute position v, which becomes the new totalRead.
    /// Without a base stream, the EndOfStream flag is set and false is returned.
    /// </summary>
    public bool TryRewindTo(SegmentedStreamReader stream, long v)
    {
        stream.SetCurrentBuffer(stream.GetOriginalBuffer());
        stream.bufferRemaining = 0;
        stream.currentOffset = stream.startOffset;

        if (!stream.TrySeekTo(v))
        {
            stream.SetReadState(stream.GetReadState() | ReadState.EndOfStream);
            return false;
        }
        // Only the EndOfStream bit is cleared; other ReadState bits are kept.
        stream.SetReadState(stream.GetReadState() & ~ReadState.EndOfStream);
        stream.SetTotalRead(v);
        return true;
    }


	/// <summary>
	/// Disposes the base stream if one is set; Close routes here as well.
	/// </summary>
	public void Dispose()
	{
		if (GetBaseStream() != null)
		{
			GetBaseStream().Dispose();
		}
	}

}
