/*
 * Holds the input and output cursors and running totals shared by two engine objects: PipeState,
 * created by InitInflate, and InflateState, created by InitDeflate. The public methods forward to
 * whichever engine they use and return -2 without doing anything when that engine has not been
 * created or has already been ended. The engines call back into CopyPendingOutput and
 * ReadIntoBuffer, which move bytes and advance the index, available and total counters.
 * ReadIntoBuffer also folds consumed input into Checksum.
 */
using System;

internal sealed class CompressionStream
{
    /// <summary>
    /// Input cursor: InputIndex is the next byte to read and InputAvailable is how many remain.
    /// ReadIntoBuffer moves both and adds to TotalIn.
    /// </summary>
    public byte[] InputBuffer;
    public int InputIndex;
    public int InputAvailable;
    public long TotalIn;
    /// <summary>
    /// Output cursor: CopyPendingOutput writes at OutputIndex, shrinks OutputAvailable and adds to
    /// TotalOut.
    /// </summary>
    public byte[] OutputBuffer;
    public int OutputIndex;
    public int OutputAvailable;
    public long TotalOut;
    public string Message;
    /// <summary>
    /// Only one of each engine exists at a time; the Init methods replace it and FinishDeflate and
    /// EndInflate set it to null.
    /// </summary>
    internal PipeStateBuffer PipeState;
    internal InflateState2 InflateState;
    internal int Mode;
    public long Checksum;
    /// <summary>
    /// Updated only in ReadIntoBuffer, and only when PipeState.NoHeader is 0.
    /// </summary>
    internal Checksum2 ChecksumCalculator = new Checksum2();

    public CompressionStream()
    {
    }

    /// <summary>
    /// Same as calling InitDeflate with 15 window bits.
    /// </summary>
    public int InitDefault()
    {
        return InitDeflate(15);
    }

    /// <summary>
    /// Calls Reset on InflateState.
    /// </summary>
    public int DeflateStep()
    {
        if (InflateState == null)
            return -2;
        return InflateState.Reset(this);
    }

    public int InitDeflate(int windowBits)
    {
        InflateState = new InflateState2();
        return InflateState.Initialize(this, windowBits);
    }

    public int DeflateWithFlush(int flush)
    {
        if (InflateState == null)
            return -2;
        return InflateState.Inflate(this, flush);
    }

    public int FinishDeflate()
    {
        if (InflateState == null)
            return -2;
        int result = InflateState.End(this);
        InflateState = null;
        return result;
    }

    public int SyncDeflate()
    {
        if (InflateState == null)
            return -2;
        return InflateState.Sync(this);
    }

    public int DeflateBuffer(byte[] dictionary, int length)
    {
        if (InflateState == null)
            return -2;
        return InflateState.SetDictionary(this, dictionary, length);
    }

    /// <summary>
    /// Same as calling InitInflate with the given level and 15 bits.
    /// </summary>
    public int InitDefaultLevel(int level)
    {
        return InitInflate(level, 15);
    }

    public int InitInflate(int level, int bits)
    {
        PipeState = new PipeStateBuffer();
        return PipeState.Initialize(this, level, bits);
    }

    public int InflateStep(int flush)
    {
        if (PipeState == null)
            return -2;
        return PipeState.Deflate(this, flush);
    }

    public int EndInflate()
    {
        if (PipeState == null)
            return -2;
        int result = PipeState.End();
        PipeState = null;
        return result;
    }

    public int InflateWithFlush(int level, int strategy)
    {
        if (PipeState == null)
            return -2;
        return PipeState.SetParameters(this, level, strategy);
    }

    public int InflateBuffer(byte[] dictionary, int length)
    {
        if (PipeState == null)
            return -2;
        return PipeState.SetDictionary(this, dictionary, length);
    }

    /// <summary>
    /// Requires PipeState to be set. Copies as much pending data as fits in the output space. For
    /// example, with 10 pending bytes and 4 bytes of output room, it copies 4, leaves 6 pending and
    /// advances PendingOut by 4.
    /// </summary>
    internal void CopyPendingOutput()
    {
        int length = PipeState.PendingCount;
        if (length > OutputAvailable)
            length = OutputAvailable;
        if (length == 0)
            return;

        Buffer.BlockCopy(PipeState.PendingBuffer, PipeState.PendingOut, OutputBuffer, OutputIndex, length);
        OutputIndex += length;
        PipeState.PendingOut += length;
        TotalOut += length;
        OutputAvailable -= length;
        PipeState.PendingCount -= length;
        // Once everything pending has been copied, the read offset goes back to 0, so the next
        // pending data is read from the start of PendingBuffer.
        if (PipeState.PendingCount == 0)
            PipeState.PendingOut = 0;
    }

    /// <summary>
    /// Copies up to size bytes of input into buffer at start and returns the count. It returns 0
    /// when there is no input or size is 0. Requires PipeState to be set.
    /// </summary>
    internal int ReadIntoBuffer(byte[] buffer, int start, int size)
    {
        int length = InputAvailable;
        if (length > size)
            length = size;
        if (length == 0)
            return 0;

        InputAvailable -= length;
        // The checksum is taken over the bytes at InputIndex before the index moves, so these are
        // exactly the bytes that get copied below.
        if (PipeState.NoHeader == 0)
            Checksum = ChecksumCalculator.Update(Checksum, InputBuffer, InputIndex, length);

        Buffer.BlockCopy(InputBuffer, InputIndex, buffer, start, length);
        InputIndex += length;
        TotalIn += length;
        return length;
    }

    /// <summary>
    /// Drops references to the buffers, message and checksum calculator; PipeState and InflateState
    /// are left as they are.
    /// </summary>
    public void Release()
    {
        InputBuffer = null;
        OutputBuffer = null;
        Message = null;
        ChecksumCalculator = null;
    }
}
