/*
 * Holds the shared state of one compression or decompression session: an input source with its
 * offset, remaining count and running input total; an output buffer with its offset, remaining
 * room and running output total; and a checksum. Work goes to a single attached engine, a
 * DeflateState or a ZlibInflater, which its initializer builds and hands this object. Each
 * initializer throws if the other engine is attached, and the finish methods detach theirs.
 * FlushPending copies the deflater's pending bytes into the output buffer and ReadOutput takes
 * bytes from the input source, both advancing the offsets and totals they touch.
 */
using System;

internal sealed class ZlibStream
{
    private ByteBuffer10 stream;
    /// <summary>
    /// streamOffset and availableBytes track the read position and remaining input; ReadOutput
    /// advances the first and shrinks the second by the same count.
    /// </summary>
    private int streamOffset, availableBytes;
    private long totalIn;
    private byte[] buffer;
    /// <summary>
    /// bufferOffset is where the next output byte goes and pendingCount is the room left there;
    /// FlushPending moves both by the bytes it copies.
    /// </summary>
    private int bufferOffset, pendingCount;
    private long totalOut;
    private string headerText;
    [DeepSnapshot]
    internal DeflateState deflater;
    [DeepSnapshot]
    internal ZlibInflater inflater;
    internal Int64 checksum;
    public StreamFlags flags;

    /// <summary>
    /// Defaults for the initializers without those arguments; the overloads that take a level or
    /// bits store them here first, so the values remain for later calls.
    /// </summary>
    public CompressionLevel strategy = CompressionLevel.Default;
    public int windowBits = 15;

    public ZlibStream()
    {
    }

    /// <summary>
    /// Compress and Decompress each run the matching initializer with the current field values and
    /// turn a nonzero status into an InflateException; any other mode throws as well.
    /// </summary>
    public ZlibStream(CompressionMode4 mode)
    {
        if (mode == CompressionMode4.Compress)
        {
            if (InitializeDeflate() != 0)
                throw new InflateException(ResourceStrings2.GetString(-923317282));
        }
        else if (mode == CompressionMode4.Decompress)
        {
            if (InitializeInflate() != 0)
                throw new InflateException(ResourceStrings2.GetString(-922965178));
        }
        else
        {
            throw new InflateException(ResourceStrings2.GetString(-922965215));
        }
    }

    public Int64 GetChecksum()
    {
        return checksum;
    }

    public ByteBuffer10 GetStream()
    {
        return stream;
    }

    public void SetStream(ByteBuffer10 value)
    {
        stream = value;
    }

    public int GetStreamOffset()
    {
        return streamOffset;
    }

    public void SetStreamOffset(int value)
    {
        streamOffset = value;
    }

    public int GetAvailableBytes()
    {
        return availableBytes;
    }

    public void SetAvailableBytes(int value)
    {
        availableBytes = value;
    }

    public Int64 GetTotalIn()
    {
        return totalIn;
    }

    public void SetTotalIn(Int64 value)
    {
        totalIn = value;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public int GetBufferOffset()
    {
        return bufferOffset;
    }

    public void SetBufferOffset(int value)
    {
        bufferOffset = value;
    }

    public int GetPendingCount()
    {
        return pendingCount;
    }

    public void SetPendingCount(int value)
    {
        pendingCount = value;
    }

    public long GetTotalOut()
    {
        return totalOut;
    }
    
    public void SetTotalOut(Int64 value)
    {
        totalOut = value;
    }
    
    public string GetHeaderText()
    {
        return headerText;
    }
    
    public void SetHeaderText(string value)
    {
        headerText = value;
    }

    public int InitializeInflate()
    {
        return InitializeInflate(windowBits);
    }

    /// <summary>
    /// Keeps the current windowBits; only the header expectation changes.
    /// </summary>
    public int InitializeInflate(bool expectHeader)
    {
        return InitializeInflate(windowBits, expectHeader);
    }

    public int InitializeInflate(int bits)
    {
        windowBits = bits;
        return InitializeInflate(bits, true);
    }

    public int InitializeInflate(int bits, bool expectHeader)
    {
        windowBits = bits;

        // Inflate and deflate are exclusive, so an attached deflater must be finished before
        // inflating on the same object.
        if (deflater != null)
            throw new InflateException(ResourceStrings2.GetString(-922965247));

        inflater = new ZlibInflater(expectHeader);
        return inflater.Initialize(this, bits);
    }

    public int Inflate(FlushMode flush)
    {
        if (inflater == null)
            throw new InflateException(ResourceStrings2.GetString(-922964781));

        return inflater.Decompress(flush);
    }

    public int FinishInflate()
    {
        if (inflater == null)
            throw new InflateException(ResourceStrings2.GetString(-922964781));

        // The inflater is detached after its window is released, so Inflate, FinishInflate and
        // GetInflateRemaining throw until InitializeInflate runs again.
        int result = inflater.ReleaseWindow();
        inflater = null;
        return result;
    }

    public int GetInflateRemaining()
    {
        if (inflater == null)
            throw new InflateException(ResourceStrings2.GetString(-922964781));

        return inflater.SyncFlush();
    }

    public int InitializeDeflate()
    {
        return InitializeDeflateCore(true);
    }

    public int InitializeDeflate(CompressionLevel level)
    {
        strategy = level;
        return InitializeDeflateCore(true);
    }

    public int InitializeDeflate(CompressionLevel level, bool writeHeader)
    {
        strategy = level;
        return InitializeDeflateCore(writeHeader);
    }

    public int InitializeDeflate(CompressionLevel level, int bits)
    {
        strategy = level;
        windowBits = bits;
        return InitializeDeflateCore(true);
    }

    public int InitializeDeflate(CompressionLevel level, int bits, bool writeHeader)
    {
        strategy = level;
        windowBits = bits;
        return InitializeDeflateCore(writeHeader);
    }

    private int InitializeDeflateCore(bool writeHeader)
    {
        if (inflater != null)
            throw new InflateException(ResourceStrings2.GetString(-922964821));

        deflater = new DeflateState();
        // The header flag goes to the new deflater before fcje is called with this object and the
        // stored level, window bits and flags.
        deflater.fcjd(writeHeader);
        return deflater.fcje(this, strategy, windowBits, flags);
    }

    public int Deflate(FlushMode flush)
    {
        if (deflater == null)
            throw new InflateException(ResourceStrings2.GetString(-923317319));

        return deflater.fcjj(flush);
    }

    public int FinishDeflate()
    {
        if (deflater == null)
            throw new InflateException(ResourceStrings2.GetString(-923317319));

        int result = deflater.fcjg();
        deflater = null;
        return result;
    }

    public void Flush()
    {
        if (deflater == null)
            throw new InflateException(ResourceStrings2.GetString(-923317319));

        deflater.fcjf();
    }

    public int SetDeflateParams(CompressionLevel level, StreamFlags streamFlags)
    {
        if (deflater == null)
            throw new InflateException(ResourceStrings2.GetString(-923317319));

        return deflater.fcjh(level, streamFlags);
    }

    /// <summary>
    /// The dictionary goes to whichever engine is attached, the inflater checked first; with
    /// neither attached it throws.
    /// </summary>
    public int Process(byte[] dictionary)
    {
        if (inflater != null)
            return inflater.SetDictionary(dictionary);

        if (deflater != null)
            return deflater.fcji(dictionary);

        throw new InflateException(ResourceStrings2.GetString(-922964867));
    }

    internal void FlushPending()
    {
        // Copies the smaller of fcgc and pendingCount. With fcgc 100 and pendingCount 40, 40 bytes
        // move, fcgc falls to 60, fcgb rises by 40 and pendingCount reaches 0, so the next call
        // returns at once.
        var count = deflater.fcgc;
        if (count > GetPendingCount())
            count = GetPendingCount();

        if (count == 0)
            return;

        // Source and target ranges are checked before copying; any overrun raises InflateException
        // with the pending array's length and fcgc in the message.
        if ((deflater.fcga.Length <= deflater.fcgb) ||
            GetBuffer().Length <= GetBufferOffset() ||
            deflater.fcga.Length < deflater.fcgb + count ||
            GetBuffer().Length < GetBufferOffset() + count)
        {
            string msg = string.Format(ResourceStrings2.GetString(-923317359),
                deflater.fcga.Length,
                deflater.fcgc);
            throw new InflateException(msg);
        }

        Array.Copy(deflater.fcga, deflater.fcgb,
                   GetBuffer(), GetBufferOffset(), count);

        SetBufferOffset(GetBufferOffset() + count);   
        deflater.fcgb += count;
        SetTotalOut(GetTotalOut() + count);            
        SetPendingCount(GetPendingCount() - count);
        deflater.fcgc -= count;
        // The read position in fcga returns to 0 once fcgc is drained.
        if (deflater.fcgc == 0)
            deflater.fcgb = 0;
    }

    internal int ReadOutput(byte[] target, int offset, int size)
    {
        // At most size bytes are taken, fewer when less input is available; zero returns before
        // the stream or checksum is touched.
        var count = GetAvailableBytes();
        if (count > size)
            count = size;
        if (count == 0)
            return 0;

        SetAvailableBytes(GetAvailableBytes() - count);

        // The Adler322 checksum is updated over the same bytes before the offset moves, and only
        // when deflater.fcjc() returns true; a deflater must be attached here.
        if (deflater.fcjc())
            checksum = Adler322.UpdateFromReader(checksum, GetStream(), GetStreamOffset(), count);

        var data = new byte[count];
        GetStream().Read(data, GetStreamOffset(), count);
        Array.Copy(data, 0, target, offset, count);
        SetStreamOffset(GetStreamOffset() + count);
        SetTotalIn(GetTotalIn() + count);
        return count;
    }
}
