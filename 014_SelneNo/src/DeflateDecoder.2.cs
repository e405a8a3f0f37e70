/// <summary>
/// Decodes a zlib-wrapped deflate stream as a resumable state machine over a shared
/// CompressionEngine that holds the input buffer, position, counters, message and checksum.
/// Initialize sets the window size and creates the block inflater, and Reset then picks the start
/// state: the two header bytes when verification is on, or the blocks directly for a raw stream.
/// Inflate takes one state per input byte, returns whenever input runs out and resumes on the next
/// call, and pauses with NeedDictionary until SetDictionary runs. After the blocks, the four-byte
/// Adler-32 trailer is compared with the inflater's value.
/// </summary>
internal sealed class DeflateDecoder 
{
    /// <summary>
    /// Return codes shared with the caller and the block inflater; Deflated is the method value
    /// required in the low nibble of the first header byte.
    /// </summary>
    private const int Ok = 0;
    private const int StreamEnd = 1;
    private const int NeedDictionary = 2;
    private const int StreamError = -2;
    private const int DataError = -3;
    private const int BufferError = -5;
    private const int Deflated = 8;

    private enum InflateMode
    {
        Method,
        Flag,
        Dict4,
        Dict3,
        Dict2,
        Dict1,
        Dict0,
        Blocks,
        Check4,
        Check3,
        Check2,
        Check1,
        Done,
        Bad
    }

    internal CompressionEngine stream;
    /// <summary>
    /// First header byte, kept so the second byte can be checked against it.
    /// </summary>
    internal int header;

    /// <summary>
    /// Value returned by the inflater at the end of the blocks, compared with the trailer in
    /// Check1.
    /// </summary>
    internal uint expectedChecksum; // Adler32 value to verify in all cases
    /// <summary>
    /// Assembled from four input bytes, most significant first, for either the dictionary id or the
    /// trailer.
    /// </summary>
    internal uint computedChecksum; // computed Adler32 when uncompressing
    /// <summary>
    /// Number of sync pattern bytes matched so far, carried between Sync calls; error states also
    /// set it.
    /// </summary>
    internal int marker;

    private InflateMode mode;
    /// <summary>
    /// When false, Reset starts at Blocks, and Inflate skips both the header and the trailer.
    /// </summary>
    private bool verifyChecksum = true;  //'true' if the decompression should be checked after the decompression, 'false' otherwise.

    public DeflateDecoder() { }

    public DeflateDecoder(bool performCheck)
    {
        this.verifyChecksum = performCheck;
    }

    internal int windowBits;
    internal InflateDecoder inflater;

    private static readonly byte[] syncPattern = { 0, 0, byte.MaxValue, byte.MaxValue };

    internal bool GetVerifyChecksum()
    {
        return this.verifyChecksum;
    }

    internal void SetVerifyChecksum(bool var)
    {
        this.verifyChecksum = var;
    }

    /// <summary>
    /// Clears the counters and message, chooses the start state and resets the inflater; Sync calls
    /// it too but restores the totals afterward.
    /// </summary>
    internal int Reset()
    {
        this.stream.TotalIn = this.stream.TotalOut = 0;
        this.stream.Message = null;
        this.mode = (this.GetVerifyChecksum() ? InflateMode.Method : InflateMode.Blocks);
        this.inflater.Reset();
        return Ok;
    }

    internal int Close()
    {
        if (this.inflater != null)
        {
            this.inflater.Release();
        }
        this.inflater = null;
        return Ok;
    }

    /// <summary>
    /// The window must be 8 to 15 bits, and a window of w bits gives the inflater 1 &lt;&lt; w
    /// bytes, for example 32768 for 15. On a bad value the inflater is released before throwing.
    /// </summary>
    internal int Initialize(CompressionEngine next, int w)
    {
        this.stream = next;
        this.stream.Message = null;

        // Delay the allocation of the inflater until needed.
        this.inflater = null;

        // set win size
        if (w < 8 || w > 15)
        {
            this.Close();
            throw new CompressionException(StringTable.GetString(1523546432));
        }
        this.windowBits = w;

        this.inflater = new InflateDecoder(next, this.GetVerifyChecksum() ? this : null, 1 << w);

        // reset state
        this.Reset();

        return Ok;
    }

    /// <summary>
    /// r starts as BufferError, so a call that finds no input at all reports it; once any byte is
    /// consumed r becomes Ok, which is what is returned if input runs out later in the same call.
    /// </summary>
    internal int Inflate(FlushStrategy f)
    {
        if (this.stream.NextIn == null)
            throw new CompressionException(StringTable.GetString(1523546425));
        int r;
        int flushResult = Ok;

        r = BufferError;
        while (true)
        {
            switch (this.mode)
            {
                case InflateMode.Done:
                    return StreamEnd;

                case InflateMode.Bad: // got bad data -- remain here until reset
                    throw new CompressionException(string.Format(StringTable.GetString(1523546521), this.stream.Message));

                case InflateMode.Method:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.header = this.stream.NextIn[this.stream.NextInIndex++];
                    // Example header 0x78: the low nibble 8 passes, and (0x78 >> 4) + 8 = 15 must
                    // not exceed windowBits.
                    if ((this.header & 0x0F) != Deflated)
                    {
                        this.mode = InflateMode.Bad;
                        this.stream.Message = string.Format(StringTable.GetString(1523546397), this.header);
                        this.marker = 5;
                        continue;
                    }
                    if ((((this.header >> 4) + 8) > this.windowBits))
                    {
                        this.mode = InflateMode.Bad;
                        this.stream.Message = string.Format(StringTable.GetString(1523546593), ((this.header >> 4) + 8));
                        this.marker = 5;
                        continue;
                    }
                    this.mode = InflateMode.Flag;
                    continue;

                case InflateMode.Flag:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    int b_1 = this.stream.NextIn[this.stream.NextInIndex++] & 0xFF;
                    // The two header bytes read as one 16-bit number must be a multiple of 31; for
                    // example, 0x78 followed by 0x9C gives 30876 = 31 * 996. Bit 32 of the second
                    // byte announces a four-byte dictionary id.
                    if (((this.header << 8) + b_1) % 31 != 0)
                    {
                        this.mode = InflateMode.Bad;
                        this.stream.Message = StringTable.GetString(1523546561);
                        this.marker = 5;
                        continue;
                    }
                    this.mode = ((b_1 & 32) == 0 ? InflateMode.Blocks : InflateMode.Dict4);
                    continue;

                case InflateMode.Dict4:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    // Bytes are added most significant first, so 0x12 0x34 0x56 0x78 build
                    // 0x12345678; the finished id is published on the stream for SetDictionary to
                    // check.
                    this.computedChecksum = (uint)((this.stream.NextIn[this.stream.NextInIndex++] << 24) & 0xFF000000L);
                    this.mode = InflateMode.Dict3;
                    continue;

                case InflateMode.Dict3:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum += (uint)((this.stream.NextIn[this.stream.NextInIndex++] << 16) & 0xff0000L);
                    this.mode = InflateMode.Dict2;
                    continue;

                case InflateMode.Dict2:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum += (uint)((this.stream.NextIn[this.stream.NextInIndex++] << 8) & 0xff00);
                    this.mode = InflateMode.Dict1;
                    continue;

                case InflateMode.Dict1:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum += (uint)(this.stream.NextIn[this.stream.NextInIndex++] & 0xff);
                    this.stream.Checksum = this.computedChecksum;
                    this.mode = InflateMode.Dict0;
                    return NeedDictionary;

                // Reached only if Inflate is called again after NeedDictionary without a
                // successful SetDictionary.
                case InflateMode.Dict0:
                    this.mode = InflateMode.Bad;
                    this.stream.Message = StringTable.GetString(1523547616);
                    this.marker = 0;
                    return StreamError;

                case InflateMode.Blocks:
                    // A data error moves the state to Bad, and the next turn of the loop throws
                    // from the Bad case with the stream message.
                    r = this.inflater.Inflate(r);
                    if (r == DataError)
                    {
                        this.mode = InflateMode.Bad;
                        this.marker = 0;
                        continue;
                    }
                    // Ok from the inflater becomes flushResult, and anything other than StreamEnd
                    // goes straight back to the caller.
                    if (r == Ok)
                    {
                        r = flushResult;
                    }
                    if (r != StreamEnd)
                    {
                        return r;
                    }
                    r = flushResult;
                    // Resetting the inflater yields the checksum it computed over the output.
                    this.expectedChecksum = this.inflater.Reset();

                    if (!GetVerifyChecksum())
                    {
                        this.mode = InflateMode.Done;
                        return StreamEnd;
                    }
                    this.mode = InflateMode.Check4;
                    continue;

                case InflateMode.Check4:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum = (uint)((this.stream.NextIn[this.stream.NextInIndex++] << 24) & 0xFF000000L);
                    this.mode = InflateMode.Check3;
                    continue;

                case InflateMode.Check3:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum += (uint)((this.stream.NextIn[this.stream.NextInIndex++] << 16) & 0xff0000L);
                    this.mode = InflateMode.Check2;
                    continue;

                case InflateMode.Check2:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum += (uint)((this.stream.NextIn[this.stream.NextInIndex++] << 8) & 0xff00);
                    this.mode = InflateMode.Check1;
                    continue;

                case InflateMode.Check1:
                    if (this.stream.AvailableIn == 0)
                        return r;
                    r = flushResult;
                    this.stream.AvailableIn--;
                    this.stream.TotalIn++;
                    this.computedChecksum += (uint)(this.stream.NextIn[this.stream.NextInIndex++] & 0xff);

                    // A mismatch between the trailer and the computed value marks the stream bad,
                    // so the next turn of the loop throws.
                    if (this.expectedChecksum != this.computedChecksum)
                    {
                        this.mode = InflateMode.Bad;
                        this.stream.Message = StringTable.GetString(1523546532);
                        this.marker = 5;
                        continue;
                    } 
                    this.mode = InflateMode.Done;
                    return StreamEnd;

                default:
                    throw new CompressionException(StringTable.GetString(1523547367));
            } 
        }
    }

    /// <summary>
    /// Valid only right after NeedDictionary. The dictionary's Adler-32, started from 1, must equal
    /// the id read from the header; otherwise DataError is returned and the state is left
    /// unchanged.
    /// </summary>
    internal int SetDictionary(byte[] b)
    {
        int index = 0;
        int len = b.Length;

        if (mode != InflateMode.Dict0)
            throw new CompressionException(StringTable.GetString(1523547367));
        if (Adler32Checksum.Update(1, b, 0, b.Length) != this.stream.Checksum)
            return DataError;

        this.stream.Checksum = Adler32Checksum.Update(0, null, 0, 0);

        // Only the last window size minus one bytes are kept: with windowBits 8 and a 300-byte
        // dictionary, len becomes 255 and index becomes 45.
        if (len >= (1 << this.windowBits))
        {
            len = (1 << this.windowBits) - 1;
            index = b.Length - len;
        }
        this.inflater.SetInput(b, index, len);
        this.mode = InflateMode.Blocks;

        return Ok;
    }

    /// <summary>
    /// Scans forward for the four-byte sync pattern, resuming the partial match count from an
    /// earlier call. Consumed input is counted in TotalIn even when no match is found.
    /// </summary>
    internal int Sync()
    {
        if (this.mode != InflateMode.Bad)
        {
            this.mode = InflateMode.Bad;
            this.marker = 0;
        }

        int n = this.stream.AvailableIn;

        if (n == 0)
            return BufferError;
        int p = this.stream.NextInIndex;

        int m = this.marker;
        while (n != 0 && m < 4)
        {
            // A zero byte that does not match restarts the count from the zeros already seen: with
            // m = 3 it becomes 1, and with m = 2 it stays 2.
            if (this.stream.NextIn[p] == syncPattern[m])
                m++;
            else if (this.stream.NextIn[p] != 0)
                m = 0;
            else
                m = 4 - m;
            p++;
            n--;
        }

        this.stream.TotalIn += (p - this.stream.NextInIndex);
        this.stream.NextInIndex = p;
        this.stream.AvailableIn = n;
        this.marker = m;

        if (m != 4)
            return DataError;

        // Totals are saved around Reset, which would zero them, and the mode is forced to Blocks
        // so decoding resumes without a header.
        long e = this.stream.TotalIn;
        long h = this.stream.TotalOut;

        this.Reset();
        this.stream.TotalIn = e;
        this.stream.TotalOut = h;
        this.mode = InflateMode.Blocks;

        return Ok;
    }

    internal int GetWindowCount(CompressionEngine z)
    {
        return this.inflater.IsDone(); 
    }
}
