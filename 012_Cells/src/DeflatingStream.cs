/*
 * A write-only Stream that passes bytes through a Codebook state object and writes what it
 * produces to a wrapped stream, in chunks of at most 0x1060 (4192) bytes. Write gives the state
 * its input, then repeatedly points the state's output at the shared buffer, calls abcm and copies
 * whatever was produced. FinishWrite runs the same loop with mode 4 and then flushes the wrapped
 * stream. The calls go in this order: Write any number of times, then FinishWrite, then
 * ReleaseState, which sets the state to null. Seeking, reading, length and position do nothing.
 */
using System.Diagnostics;
using System.IO;

internal sealed class DeflatingStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int flushMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Stream baseStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Codebook State = new Codebook();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected byte[] buffer = new byte[0x1060];
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] singleByte = new byte[1];

    public DeflatingStream(Stream stream, int level, bool noHeader)
    {
        this.baseStream = stream;
        // The level and noHeader flag go to abcl here; ReleaseState later calls a parameterless
        // abcl.
        this.State.abcl(level, noHeader);
    }
    public override void Write(byte[] data, int offset, int count)
    {
        // A zero count returns without touching the state.
        if (count != 0)
        {
            this.State.abbv = data;
            this.State.abbw = offset;
            this.State.abbx = count;
            do
            {
                this.State.abbz = this.buffer;
                this.State.abca = 0;
                this.State.abcb = 0x1060;
                // Any nonzero result from abcm throws, with abcd appended to the message.
                if (this.State.abcm(this.flushMode) != 0)
                {
                    throw new IOException(StringPool.Lookup(-188455118) + this.State.abcd);
                }
                // abcb is the space left in the buffer, so 0x1060 - abcb bytes were produced; for
                // example, abcb 4000 means 192 bytes are written. A pass that produces nothing
                // writes nothing.
                if (this.State.abcb < 0x1060)
                {
                    this.baseStream.Write(this.buffer, 0, 0x1060 - this.State.abcb);
                }
            }
            while ((this.State.abbx > 0) || (this.State.abcb == 0));
        }
    }
    /// <summary>
    /// The one-element array is reused, so each byte costs no new allocation.
    /// </summary>
    public override void WriteByte(byte value)
    {
        this.singleByte[0] = value;
        this.Write(this.singleByte, 0, 1);
    }
    public void FinishWrite()
    {
        do
        {
            this.State.abbz = this.buffer;
            this.State.abca = 0;
            this.State.abcb = 0x1060;
            // Unlike Write, both 0 and 1 are accepted here, and any other result throws.
            int num2 = this.State.abcm(4);
            if ((num2 != 1) && (num2 != 0))
            {
                throw new IOException(StringPool.Lookup(-188455118) + this.State.abcd);
            }
            // If the pass filled the whole buffer, abcb is 0 and the loop runs again even when no
            // input is left.
            if ((0x1060 - this.State.abcb) > 0)
            {
                this.baseStream.Write(this.buffer, 0, 0x1060 - this.State.abcb);
            }
        }
        while ((this.State.abbx > 0) || (this.State.abcb == 0));
        this.Flush();
    }

    public void ReleaseState()
    {
        // The null check turns repeated calls into no-ops.
        if (this.State != null)
        {
            this.State.abco();
            this.State.abcl();
            this.State = null;
        }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        // The stream cannot seek, so it returns 0 and the position does not change.
        return 0L;
    }

    public override void SetLength(long value)
    {
    }

    public override int Read(byte[] data, int offset, int count)
    {
        // Always reports zero bytes read, which matches CanRead being false.
        return 0;
    }

    public override void Flush()
    {
        this.baseStream.Flush();
    }
    // Properties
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
            return 0L;
        }
    }
    public override long Position
    {
        get
        {
            return 0L;
        }
        set
        {
        }
    }
}
