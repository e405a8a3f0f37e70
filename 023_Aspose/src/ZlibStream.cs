/*
 * Carries the input and output buffers, offsets and counters that a StreamState2 engine works on,
 * and wraps that engine's lifecycle. Construction starts an engine at level 6; the StartWithLevel
 * variants replace it, and Deflate and Flush drive it. Finish ends the engine and drops it, after
 * which Deflate, Flush and Finish throw ChecksumException until the stream is restarted. Read lets
 * the engine pull input, and CopyPendingOutput moves the engine's pending bytes into outputBuffer.
 */
using System;

internal sealed class ZlibStream
{
    private long position;

    /// <summary>
    /// Read only by Initialize, so changing it affects only the next start.
    /// </summary>
    private int level = 6;

    public int windowBits = 15;

    public byte[] inputBuffer;

    public int inputOffset;

    public int inputRemaining;

    public long totalIn;

    public byte[] outputBuffer;

    public int outputOffset;

    public int outputRemaining;

    public long totalOut;

    public int pendingCount;

    internal StreamState2 streamState;

    public ZlibStream()
    {
        if (InitializeDefault() != 0)
        {
            throw new ChecksumException(ResourceCache.Lookup(596715036));
        }
    }

    public long GetPosition()
    {
        return position;
    }

    public void SetPosition(long value)
    {
        position = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public int StartWithLevel(int value)
    {
        SetLevel(value);
        return Initialize(flush: true);
    }

    public int StartWithLevelAndFlush(int value, bool flush)
    {
        SetLevel(value);
        return Initialize(flush);
    }

    public int Deflate(bool flush)
    {
        if (streamState == null)
        {
            throw new ChecksumException(ResourceCache.Lookup(596715129));
        }

        return streamState.lrx(flush);
    }

    public int Finish()
    {
        if (streamState == null)
        {
            throw new ChecksumException(ResourceCache.Lookup(596715129));
        }

        int result = streamState.c();
        streamState = null;
        return result;
    }

    public void Flush()
    {
        if (streamState == null)
        {
            throw new ChecksumException(ResourceCache.Lookup(596715129));
        }

        streamState.lrw();
    }

    internal void CopyPendingOutput()
    {
        // At most outputRemaining pending bytes move per call; with 300 pending and 100 free, 100
        // are copied and 200 stay pending at a read offset advanced by 100.
        int num = streamState.lru();
        if (num > outputRemaining)
        {
            num = outputRemaining;
        }

        if (num == 0)
        {
            return;
        }

        // An out-of-range read or write on either array is reported as ChecksumException before
        // Array.Copy can throw.
        if (streamState.lrv().Length <= streamState.v() || outputBuffer.Length <= outputOffset || streamState.lrv().Length < streamState.v() + num || outputBuffer.Length < outputOffset + num)
        {
            throw new ChecksumException(string.Format(ResourceCache.Lookup(596715089), streamState.lrv().Length, streamState.lru()));
        }

        Array.Copy(streamState.lrv(), streamState.v(), outputBuffer, outputOffset, num);
        outputOffset += num;
        totalOut += num;
        outputRemaining -= num;
        StreamState2 state = streamState;
        state.d(state.lru() - num);
        // Once the pending bytes are drained, the pending read offset rewinds to zero.
        if (streamState.lru() == 0)
        {
            streamState.v(0);
            return;
        }

        StreamState2 state2 = streamState;
        state2.v(state2.v() + num);
    }

    internal int Read(byte[] buf, int index, int count)
    {
        // Copies the smaller of inputRemaining and count; with nothing available it returns 0
        // without touching any counter.
        int num = inputRemaining;
        if (num > count)
        {
            num = count;
        }

        if (num == 0)
        {
            return 0;
        }

        inputRemaining -= num;
        // The running checksum kept in position is updated before inputOffset advances, because it
        // must cover the same bytes that are about to be copied.
        if (streamState.d())
        {
            SetPosition(Adler32.Update((uint)GetPosition(), inputBuffer, inputOffset, num));
        }

        Array.Copy(inputBuffer, inputOffset, buf, index, num);
        inputOffset += num;
        totalIn += num;
        return num;
    }

    private int Initialize(bool flush)
    {
        streamState = new StreamState2();
        streamState.d(flush);
        return streamState.d(this, GetLevel());
    }

    private int InitializeDefault()
    {
        return Initialize(flush: true);
    }
}
