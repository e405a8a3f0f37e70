/*
 * Wraps a stream and keeps two bytes of lookahead, so reading can stop at a pair of zero bytes.
 * The constructor fills the lookahead and throws if the inner stream holds fewer than two bytes.
 * CheckTerminator sets the terminated flag once both lookahead bytes are zero while the option is
 * on. ReadByte shifts the lookahead by one byte per call, and Read puts the two lookahead bytes in
 * front of a bulk read.
 */
using System.IO;

internal sealed class ByteOrderMarkStream : StreamBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int nextByte;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int followingByte;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool terminated;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool bomEnabled = true;

    internal ByteOrderMarkStream(Stream s, int preferedBlockSize)
        : base(s, preferedBlockSize)
    {
        // nextByte is always returned before followingByte.
        nextByte = s.ReadByte();
        followingByte = s.ReadByte();
        if (followingByte < 0)
        {
            throw new EndOfStreamException();
        }
        CheckTerminator();
    }

    internal void SetBomEnabled(bool enabled)
    {
        bomEnabled = enabled;
        CheckTerminator();
    }

    private bool CheckTerminator()
    {
        if (!terminated && bomEnabled && nextByte == 0 && followingByte == 0)
        {
            terminated = true;
            // The flag is never cleared, even if the option is later switched off with
            // SetBomEnabled(false).
            ApplyWriteOption(true);
        }
        return terminated;
    }

    public override int Read(byte[] buffer, int offset, int size)
    {
        // With the option on, or fewer than three bytes requested, the base read is used and the
        // lookahead is bypassed.
        if (bomEnabled || size < 3)
        {
            return base.Read(buffer, offset, size);
        }
        if (terminated)
        {
            return 0;
        }
        // The read fills from offset+2 to leave two slots for the lookahead bytes. An empty read
        // throws instead of signalling end of stream.
        int num = innerStream.Read(buffer, offset + 2, size - 2);
        if (num <= 0)
        {
            throw new EndOfStreamException();
        }
        buffer[offset] = (byte)nextByte;
        buffer[offset + 1] = (byte)followingByte;
        nextByte = innerStream.ReadByte();
        followingByte = innerStream.ReadByte();
        if (followingByte < 0)
        {
            throw new EndOfStreamException();
        }
        return num + 2;
    }

    public override int ReadByte()
    {
        if (CheckTerminator())
        {
            return -1;
        }
        int num = innerStream.ReadByte();
        if (num < 0)
        {
            throw new EndOfStreamException();
        }
        int result = nextByte;
        nextByte = followingByte;
        followingByte = num;
        return result;
    }
}
