/// <summary>Represents global buffers used by compression/decompression process.</summary>
internal sealed class InflateStream
{
    /// <summary>
    /// Leaves both engines unset, so InitInflate or InitDeflate must run before Inflate, Deflate or
    /// SetDictionary.
    /// </summary>
    public InflateStream()
    {
    }

    /// <summary>
    /// Starts deflate for Compress and inflate for Decompress using the field defaults: level
    /// Default, 15 window bits, wrapper on. A nonzero init status or any other operation throws
    /// DataFormatException.
    /// </summary>
    public InflateStream(ZlibOperation operation)
    {
        if (operation == ZlibOperation.Compress)
        {
            if (InitDeflate() != 0)
            {
                throw new DataFormatException(StringTable.GetString(1247464075));
            }
        }
        else if (operation == ZlibOperation.Decompress)
        {
            if (InitInflate() != 0)
            {
                throw new DataFormatException(StringTable.GetString(1247464046));
            }
        }
        else
        {
            throw new DataFormatException(StringTable.GetString(1247464001));
        }
    }

    public byte[] NextInBuffer()
    {
        return nextIn;
    }

    public void SetNextInBuffer(byte[] buf)
    {
        nextIn = buf;
    }

    public int NextInIndex()
    {
        return nextInIndex;
    }

    public void SetNextInIndex(int next_in_index)
    {
        nextInIndex = next_in_index;
    }

    public int AvailableIn()
    {
        return availableIn;
    }

    public void SetAvailableIn(int avail_in)
    {
        availableIn = avail_in;
    }

    public long TotalIn()
    {
        return totalIn;
    }

    public void SetTotalIn(long total_in)
    {
        totalIn = total_in;
    }

    public byte[] NextOutBuffer()
    {
        return nextOut;
    }

    public void SetNextOutBuffer(byte[] buf)
    {
        nextOut = buf;
    }

    public int NextOutIndex()
    {
        return nextOutIndex;
    }

    public void SetNextOutIndex(int next_out_index)
    {
        nextOutIndex = next_out_index;
    }

    public int AvailableOut()
    {
        return availableOut;
    }

    public void SetAvailableOut(int avail_out)
    {
        availableOut = avail_out;
    }

    public long TotalOut()
    {
        return totalOut;
    }

    public void SetTotalOut(long total_out)
    {
        totalOut = total_out;
    }

    public string Message()
    {
        return message;
    }

    public void SetMessage(string msg)
    {
        message = msg;
    }

    public CompressionLevel2 CompressionLevel()
    {
        return compressionLevel;
    }

    public void SetCompressionLevel(CompressionLevel2 value)
    {
        compressionLevel = value;
    }

    public int WindowBits()
    {
        return windowBits;
    }

    public void SetWindowBits(int value)
    {
        windowBits = value;
    }

    public CompressionStrategy2 Strategy()
    {
        return strategy;
    }

    public void SetStrategy(CompressionStrategy2 value)
    {
        strategy = value;
    }

    public long Checksum()
    {
        return adler;
    }

    public int InitInflate()
    {
        return InitInflate(windowBits);
    }

    public int InitInflate(bool useWrapper)
    {
        return InitInflate(windowBits, useWrapper);
    }

    public int InitInflate(int bits)
    {
        windowBits = bits;
        return InitInflate(windowBits, true);
    }

    /// <summary>
    /// Stores bits even when the check below throws. At most one engine exists at a time: inflate
    /// cannot start while a deflater is set, and InitDeflateCore refuses while an inflater is set.
    /// Returns the inflater's status code.
    /// </summary>
    public int InitInflate(int bits, bool useWrapper)
    {
        windowBits = bits;
        if (compressor != null)
        {
            throw new DataFormatException(StringTable.GetString(1247463969));
        }

        decompressor = new ZlibInflater(useWrapper);
        return decompressor.InitializeWithWindowBits(this, bits);
    }

    public int Inflate(FlushMode flush)
    {
        if (decompressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463891));
        }

        return decompressor.Inflate(flush);
    }

    /// <summary>
    /// Clears decompressor after ending it, so the instance can be initialized again in either
    /// direction.
    /// </summary>
    public int EndInflate()
    {
        if (decompressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463891));
        }

        int result = decompressor.End();
        decompressor = null;
        return result;
    }

    public int SyncInflate()
    {
        if (decompressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463891));
        }

        return decompressor.Sync();
    }

    /// <summary>
    /// These overloads only update compressionLevel and windowBits before InitDeflateCore. Strategy
    /// comes from SetStrategy or its default, and the wrapper defaults to on.
    /// </summary>
    public int InitDeflate()
    {
        return InitDeflateCore(true);
    }

    public int InitDeflate(CompressionLevel2 p)
    {
        compressionLevel = p;
        return InitDeflateCore(true);
    }

    public int InitDeflate(CompressionLevel2 p, bool useWrapper)
    {
        compressionLevel = p;
        return InitDeflateCore(useWrapper);
    }

    public int InitDeflate(CompressionLevel2 p, int bits)
    {
        compressionLevel = p;
        windowBits = bits;
        return InitDeflateCore(true);
    }

    public int InitDeflate(CompressionLevel2 p, int bits, bool useWrapper)
    {
        compressionLevel = p;
        windowBits = bits;
        return InitDeflateCore(useWrapper);
    }

    private int InitDeflateCore(bool useWrapper)
    {
        if (decompressor != null)
        {
            throw new DataFormatException(StringTable.GetString(1247463867));
        }

        compressor = new ZlibDeflater();
        compressor.SetUsesWrapper(useWrapper);
        return compressor.Initialize(this, compressionLevel, windowBits, strategy);
    }

    /// <summary>
    /// Deflate, EndDeflate, ResetDeflate and SetDeflateParams all throw when no deflater is active;
    /// EndDeflate clears it afterwards.
    /// </summary>
    public int Deflate(FlushMode flush)
    {
        if (compressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463797));
        }

        return compressor.Deflate(flush);
    }

    public int EndDeflate()
    {
        if (compressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463797));
        }

        int result = compressor.End();
        compressor = null;
        return result;
    }

    public void ResetDeflate()
    {
        if (compressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463797));
        }

        compressor.Reset();
    }

    public int SetDeflateParams(CompressionLevel2 p, CompressionStrategy2 strategy)
    {
        if (compressor == null)
        {
            throw new DataFormatException(StringTable.GetString(1247463797));
        }

        return compressor.SetParams(p, strategy);
    }

    /// <summary>
    /// Sent to whichever engine is active; both are never set together, so the order of the checks
    /// does not change the result.
    /// </summary>
    public int SetDictionary(byte[] dictionary)
    {
        if (decompressor != null)
        {
            return decompressor.SetDictionary(dictionary);
        }
        else if (compressor != null)
        {
            return compressor.SetDictionary(dictionary);
        }

        throw new DataFormatException(StringTable.GetString(1247463773));
    }

    /// <summary>
    /// Moves min(PendingCount, availableOut) bytes from the deflater's pending buffer into nextOut
    /// and advances both sides. For example, 100 pending with 40 free copies 40 and leaves 60
    /// pending from NextPending 40, with availableOut 0. It reads compressor, so an active deflater
    /// is required.
    /// </summary>
    internal void FlushPending()
    {
        int i = compressor.PendingCount;
        if (i > availableOut)
        {
            i = availableOut;
        }

        if (i == 0)
        {
            return;
        }

        // Throws before copying if either the source or the target range would run past its array,
        // reporting the pending buffer length and count.
        if (compressor.PendingBuffer.Length <= compressor.NextPending || nextOut.Length <= nextOutIndex || compressor.PendingBuffer.Length < compressor.NextPending + i || nextOut.Length < nextOutIndex + i)
        {
            throw new DataFormatException(
                string.Format(
                    StringTable.GetString(1247463730),
                    (object)compressor.PendingBuffer.Length,
                    (object)compressor.PendingCount));
        }

        System.Array.Copy(compressor.PendingBuffer, compressor.NextPending, nextOut, nextOutIndex, i);
        nextOutIndex += i;
        compressor.NextPending += i;
        totalOut += i;
        availableOut -= i;
        compressor.PendingCount -= i;
        // Once drained, later pending bytes start again at the beginning of the buffer.
        if (compressor.PendingCount == 0)
        {
            compressor.NextPending = 0;
        }
    }

    /// <summary>
    /// Copies up to length unread input bytes into buffer at index and returns how many; returns 0
    /// when no input is left or length is 0. The checksum covers exactly the bytes copied, and
    /// compressor must be set whenever any bytes are copied.
    /// </summary>
    internal int ReadBuf(byte[] buffer, int index, int length)
    {
        int len = availableIn;
        if (len > length)
        {
            len = length;
        }

        if (len == 0)
        {
            return 0;
        }

        availableIn -= len;
        if (compressor.UsesWrapper())
        {
            adler = Adler32.Update(adler, NextInBuffer(), nextInIndex, len);
        }

        System.Array.Copy(NextInBuffer(), nextInIndex, buffer, index, len);
        nextInIndex += len;
        totalIn += len;
        return len;
    }

    internal ZlibDeflater compressor;

    internal ZlibInflater decompressor;

    /// <summary>
    /// Adler-32 over input read so far, returned by Checksum; ReadBuf updates it only while the
    /// deflater writes a zlib wrapper.
    /// </summary>
    internal long adler;

    /// <summary>
    /// Input window: availableIn unread bytes start at nextIn[nextInIndex], and totalIn counts all
    /// bytes consumed since it was last set.
    /// </summary>
    private byte[] nextIn;

    private int nextInIndex;

    private int availableIn;

    private long totalIn;

    /// <summary>
    /// Output window: availableOut free bytes start at nextOut[nextOutIndex]; FlushPending fills it
    /// and adds to totalOut.
    /// </summary>
    private byte[] nextOut;

    private int nextOutIndex;

    private int availableOut;

    private long totalOut;

    private string message;

    private CompressionLevel2 compressionLevel = CompressionLevel2.Default;

    /// <summary>
    /// 15 window bits is the zlib maximum and means a 32 KB history window.
    /// </summary>
    private int windowBits = 15;

    private CompressionStrategy2 strategy;
}
