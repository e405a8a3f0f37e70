/*
 * Exposes the output of a CompressionStream, fed from another stream, as a read-only, non-seekable
 * Stream. Each Read refills a 512-byte buffer from the inner stream when it is empty, then runs
 * steps that write into the caller's buffer. The bool constructor makes Read call DeflateChunk and
 * the level constructor makes it call InflateChunk; the current flush mode is passed to every
 * step.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ZlibStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int flushMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool isDeflating;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Stream innerStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool isClosed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool inputExhausted;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CompressionStream state = new CompressionStream();
    /// <summary>
    /// state.inputBuffer points at this array, so refilling it in Read is what feeds the step
    /// functions.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected byte[] inputBuffer = new byte[512];
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected byte[] singleByte = new byte[1];

    public ZlibStream(Stream stream, bool noWrap)
    {
        innerStream = stream;
        state.InitDeflateRaw(noWrap);
        isDeflating = false;
        state.inputBuffer = inputBuffer;
        state.inputOffset = 0;
        state.inputAvailable = 0;
    }

    public ZlibStream(Stream stream, int level)
    {
        innerStream = stream;
        state.InitInflateLevel(level);
        isDeflating = true;
        state.inputBuffer = inputBuffer;
        state.inputOffset = 0;
        state.inputAvailable = 0;
    }

    public sealed override bool CanRead
    {
        get { return !isClosed; }
    }

    public sealed override bool CanSeek
    {
        get { return false; }
    }

    public sealed override bool CanWrite
    {
        get { return false; }
    }

    public override void Close()
    {
        if (!isClosed)
        {
            // The flag is set first, so a second Close does nothing and the inner stream is closed
            // only once.
            isClosed = true;
            innerStream.Close();
        }
    }

    public sealed override void Flush()
    {
    }

    public int GetFlushMode()
    {
        return flushMode;
    }

    public void SetFlushMode(int mode)
    {
        flushMode = mode;
    }

    public sealed override long Length
    {
        get { throw new NotSupportedException(); }
    }

    public sealed override long Position
    {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (count == 0)
            return 0;
        // The caller's buffer becomes the output window; outputAvailable shrinks as bytes are
        // produced, so count minus it is the number of bytes returned.
        state.outputBuffer = buffer;
        state.outputOffset = offset;
        state.outputAvailable = count;
        int status;
        do
        {
            // The buffer is refilled only after a step has consumed all input; once the inner
            // stream returns 0 or less, it is never read again.
            if (state.inputAvailable == 0 && !inputExhausted)
            {
                state.inputOffset = 0;
                state.inputAvailable = innerStream.Read(inputBuffer, 0, inputBuffer.Length);
                if (state.inputAvailable <= 0)
                {
                    state.inputAvailable = 0;
                    inputExhausted = true;
                }
            }

            status = isDeflating ? state.InflateChunk(flushMode) : state.DeflateChunk(flushMode);
            // Status -5 after the input is exhausted ends the stream with 0. Any status other than
            // 0 or 1 throws IOException carrying the state's message.
            if (inputExhausted && status == -5)
                return 0;
            if (status != 0 && status != 1)
                throw new IOException((isDeflating ? "de" : "in") + "flating: " + state.message);
            // An empty step after the input runs out, or one with status 1, returns 0 instead of
            // looping again.
            if (inputExhausted || status == 1)
                if (state.outputAvailable == count)
                    return 0;
        } while (state.outputAvailable == count && status == 0);

        // With count 100 and 40 bytes of window left, 60 is returned. Any step that yields output
        // ends the loop, even if more could be produced.
        return count - state.outputAvailable;
    }

    public override int ReadByte()
    {
        // Reuses the one-byte buffer; -1 signals end of stream, as Stream.ReadByte requires.
        if (Read(singleByte, 0, 1) > 0)
        {
            return singleByte[0];
        }

        return -1;
    }

    public sealed override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public sealed override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public long GetTotalOutput()
    {
        return state.totalIn;
    }

    public long GetTotalInput()
    {
        return state.totalOut;
    }

    public sealed override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }
}
