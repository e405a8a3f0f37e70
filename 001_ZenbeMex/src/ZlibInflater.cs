/// <summary>
/// Decodes a zlib-wrapped (RFC 1950) or raw deflate stream as a resumable state machine over the
/// bytes held by an InflateStream. In wrapper mode it checks the two header bytes, may read a
/// four-byte preset-dictionary id, hands block decoding to InflateWindow, then compares a
/// big-endian Adler-32 trailer with the checksum the window supplies. When input runs out, Inflate
/// returns and picks up in the same state on the next call; errors first move to Bad, whose next
/// visit throws DataFormatException. InitializeWithWindowBits must come before Inflate, and
/// SetDictionary is accepted only after Inflate has returned NeedDictionary. Sync searches the
/// input for a fixed four-byte marker and restarts at block decoding.
/// </summary>
internal sealed class ZlibInflater
{
    /// <summary>
    /// States follow the zlib layout: Method, Flag, optional Dict4 to Dict0, Blocks, Check4 to
    /// Check1, Done. Raw mode starts at Blocks and goes straight to Done; Bad ends the stream.
    /// </summary>
    const int Method = 0, Flag = 1, Dict4 = 2, Dict3 = 3, Dict2 = 4, Dict1 = 5, Dict0 = 6, Blocks = 7, Check4 = 8, Check3 = 9, Check2 = 10, Check1 = 11, Done = 12,
        Bad = 13;
    /// <summary>
    /// Same numeric values as zlib's Z_OK, Z_STREAM_END, Z_NEED_DICT, Z_STREAM_ERROR, Z_DATA_ERROR
    /// and Z_BUF_ERROR.
    /// </summary>
    const int Ok = 0, StreamEnd = 1, NeedDictionary = 2, StreamError = -2, DataError = -3, BufferError = -5;
    /// <summary>
    /// A one-element array passed to window.daqp after the last block; its first slot is the value
    /// the trailer check compares against.
    /// </summary>
    internal long[] expectedAdler = new long[1];
    internal int state;
    internal InflateStream input;
    internal int compressionInfo;
    /// <summary>
    /// Collects the dictionary id or the trailer, most significant byte first.
    /// </summary>
    internal long adler;
    /// <summary>
    /// In Sync this holds how many marker bytes have matched so far, so a later call can resume a
    /// match split across input chunks.
    /// </summary>
    internal int lastStatus;
    internal int windowBits;
    bool usesWrapper = true;
    internal InflateWindow window;
    public ZlibInflater()
    {
    }

    public ZlibInflater(bool usesWrapper)
    {
        this.usesWrapper = usesWrapper;
    }

    internal bool UsesWrapper()
    {
        return usesWrapper;
    }

    internal void SetUsesWrapper(bool value)
    {
        usesWrapper = value;
    }

    static byte[] SyncMarker = [0x00, 0x00, 0xff, 0xff];
    internal int Reset()
    {
        input.fchr(0L);
        input.fcho(0L);
        input.fcho((string)null);
        // Raw streams have no header, so decoding begins directly at Blocks.
        state = UsesWrapper() ? Method : Blocks;
        window.daqp((long[])null);
        return Ok;
    }

    internal int End()
    {
        // The null check means a second call to End does nothing more.
        if (window != null)
            window.daqp();
        window = null;
        return Ok;
    }

    internal int InitializeWithWindowBits(InflateStream stream, int bits)
    {
        input = stream;
        input.fcho((string)null);
        window = null;

        // Only 8 to 15 window bits are accepted; anything else releases the window and throws.
        if ((bits < 8) || (bits > 15))
        {
            End();
            throw new DataFormatException(StringTable.cgza(1247473473));
        }

        windowBits = bits;
        // Window size is 1 << bits, so 15 gives 32768. This inflater is passed to the window only
        // in wrapper mode.
        window = new InflateWindow(stream, UsesWrapper() ? this : null, 1 << bits);
        Reset();
        return Ok;
    }

    int NextInputByte()
    {
        // Callers check fchq() is non-zero before calling. The byte is masked to the range 0 to
        // 255.
        input.fchr(input.fchq() - 1);
        input.fcho(input.fchs() + 1L);
        int index = input.fchp();
        input.fcho(index + 1);
        return input.fchn()[index] & 0xff;
    }

    internal int Inflate(FlushMode flush)
    {
        if (input.fchn() == null)
            throw new DataFormatException(StringTable.cgza(1247473450));

        // Result starts as BufferError and changes to r once a byte is consumed. Running out
        // before any progress therefore reports BufferError, and with Finish even progress reports
        // BufferError.
        int r = flush == FlushMode.Finish ? BufferError : Ok;
        int result = BufferError;
        while (true)
        {
            switch (state)
            {
                case Method:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    compressionInfo = NextInputByte();
                    // The low four bits must be 8 (deflate), and the high four bits plus 8 must
                    // not exceed windowBits. For example, 0x78 means 15 bits.
                    if ((compressionInfo & 0xf) != 8)
                    {
                        state = Bad;
                        input.fcho(string.Format(StringTable.cgza(1247473430), compressionInfo));
                        lastStatus = 5;
                        continue;
                    }

                    if (((compressionInfo >> 4) + 8) > windowBits)
                    {
                        state = Bad;
                        input.fcho(string.Format(StringTable.cgza(1247473378), (compressionInfo >> 4) + 8));
                        lastStatus = 5;
                        continue;
                    }

                    state = Flag;
                    continue;
                case Flag:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    int flags = NextInputByte();
                    // Header bytes taken together must be a multiple of 31. For example, 0x78 0x9C
                    // gives 30876, which is 31 times 996.
                    if ((((compressionInfo << 8) + flags) % 31) != 0)
                    {
                        state = Bad;
                        input.fcho(StringTable.cgza(1247473346));
                        lastStatus = 5;
                        continue;
                    }

                    // Bit 32 of the flag byte announces a dictionary id; without it, decoding goes
                    // straight to the blocks.
                    if ((flags & 32) == 0)
                    {
                        state = Blocks;
                        continue;
                    }

                    state = Dict4;
                    continue;
                case Dict4:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    // The int mask sign-extends when the byte is 0x80 or above. The later
                    // comparisons cast both sides to int, so this does not change their result.
                    adler = (NextInputByte() << 24) & -16777216;
                    state = Dict3;
                    continue;
                case Dict3:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler += (NextInputByte() << 16) & 0xff0000L;
                    state = Dict2;
                    continue;
                case Dict2:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler += (NextInputByte() << 8) & 0xff00L;
                    state = Dict1;
                    continue;
                case Dict1:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler += NextInputByte() & 0xffL;
                    input.fcha = adler;
                    state = Dict0;
                    // Stops in Dict0 until SetDictionary is called. Calling Inflate again from
                    // Dict0 moves to Bad and returns StreamError.
                    return NeedDictionary;
                case Dict0:
                    state = Bad;
                    input.fcho(StringTable.cgza(1247472467));
                    lastStatus = 0;
                    return StreamError;
                case Blocks:
                    // DataError from the window is not returned; it moves to Bad, which throws on
                    // the next loop iteration.
                    result = window.daqp(result);
                    if (result == DataError)
                    {
                        state = Bad;
                        lastStatus = 0;
                        continue;
                    }

                    if (result == Ok)
                        result = r;
                    // Any outcome other than StreamEnd, including running out of input mid-block,
                    // is passed straight back to the caller.
                    if (result != StreamEnd)
                        return result;

                    result = r;
                    window.daqp(expectedAdler);
                    if (!UsesWrapper())
                    {
                        state = Done;
                        continue;
                    }

                    state = Check4;
                    continue;
                case Check4:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler = (NextInputByte() << 24) & -16777216;
                    state = Check3;
                    continue;
                case Check3:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler += (NextInputByte() << 16) & 0xff0000L;
                    state = Check2;
                    continue;
                case Check2:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler += (NextInputByte() << 8) & 0xff00L;
                    state = Check1;
                    continue;
                case Check1:
                    if (input.fchq() == 0)
                        return result;
                    result = r;
                    adler += NextInputByte() & 0xffL;
                    // Only the low 32 bits are compared. A mismatch leads to Bad and then an
                    // exception.
                    if ((int)expectedAdler[0] != (int)adler)
                    {
                        state = Bad;
                        input.fcho(StringTable.cgza(1247473325));
                        lastStatus = 5;
                        continue;
                    }

                    state = Done;
                    continue;
                case Done:
                    // Once finished, every later call reports StreamEnd again.
                    return StreamEnd;
                case Bad:
                    throw new DataFormatException(string.Format(StringTable.cgza(1247473290), input.fchx()));
                default:
                    throw new DataFormatException(StringTable.cgza(1247472222));
            }
        }
    }

    internal int SetDictionary(byte[] dictionary)
    {
        int index = 0;
        int length = dictionary.Length;
        // Valid only while waiting in Dict0; any other state throws.
        if (state != Dict0)
            throw new DataFormatException(StringTable.cgza(1247472222));

        // The dictionary's Adler-32, starting from 1, must equal the id read from the header. On a
        // mismatch the state stays Dict0, so another dictionary may be tried.
        if ((int)Adler32.bxeu(1L, dictionary, 0, dictionary.Length) != (int)input.fcha)
            return DataError;

        input.fcha = Adler32.bxeu(0L, null, 0, 0);
        // Only the last (1 << windowBits) - 1 bytes fit in the window. With 8 bits, a 300-byte
        // dictionary keeps 255 bytes starting at index 45.
        if (length >= (1 << windowBits))
        {
            length = (1 << windowBits) - 1;
            index = dictionary.Length - length;
        }

        window.daqp(dictionary, index, length);
        state = Blocks;
        return Ok;
    }

    internal int Sync()
    {
        // The match count is reset only when Sync is entered from a state other than Bad, so
        // repeated calls keep their progress.
        if (state != Bad)
        {
            state = Bad;
            lastStatus = 0;
        }

        int available;
        if ((available = input.fchq()) == 0)
            return BufferError;

        int position = input.fchp();
        int found = lastStatus;
        while (available != 0 && found < 4)
        {
            // A matching byte extends the match. Any other non-zero byte restarts it, and a zero
            // byte turns a partial match of 2 or 3 into 4 - found: after 00 00 FF, a 00 leaves 1
            // matched.
            if (input.fchn()[position] == SyncMarker[found])
                found++;
            else if (input.fchn()[position] != 0)
                found = 0;
            else
                found = 4 - found;
            position++;
            available--;
        }

        // All scanned bytes count as consumed, whether or not the marker was found.
        input.fcho(input.fchs() + (position - input.fchp()));
        input.fcho(position);
        input.fchr(available);
        lastStatus = found;
        if (found != 4)
            return DataError;

        // Reset clears the counters, so the values read just before it are written back
        // afterwards.
        long totalIn = input.fchs();
        long totalOut = input.fchw();
        Reset();
        input.fcho(totalIn);
        input.fchr(totalOut);
        state = Blocks;
        return Ok;
    }

    internal int GetWindowCount()
    {
        // Fails with a null window, for example after End.
        return window.daqq();
    }
}
