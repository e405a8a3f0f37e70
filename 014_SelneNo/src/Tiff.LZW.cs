/// <summary>
/// Decodes a zlib stream as a resumable state machine. Initialize sets the window size and creates
/// the block decoder. Each Inflate call reads the header bytes, hands compressed data to
/// InflateBlocks, then reads and compares the four-byte trailer checksum. It returns whenever input
/// runs out, and the next call resumes at the saved state. A header with the preset-dictionary flag
/// pauses with code 2 until SetDictionary supplies a dictionary whose Adler-32 matches. When the
/// active flag is off, header and trailer are skipped. After a block error, SyncToMarker scans for
/// a 00 00 FF FF marker to restart at a new block.
/// </summary>
internal sealed class ZlibInflater
{
    /// <summary>
    /// This is the compression-method value that the low nibble of the header byte must hold.
    /// </summary>
    private const int Z_DEFLATED = 8;

    /// <summary>
    /// Its first element is handed to InflateBlocks.Reset when the blocks finish, and it is
    /// compared with the trailer checksum in state 11.
    /// </summary>
    internal long[] checkBuffer = new long[1];

    /** Current decoder state. */
    internal int state;

    /** Particular stream we're working on. */
    internal BitInput stream;

    /** The header byte with compression method and window size */
    internal int header;

    /** For checking against the running checksum as we make progress */
    internal long accumulator;

    /** Number of sync marker bytes found so far */
    internal int markerCount;

    /** Window size in bits */
    internal int windowBits;

    /** Any current inflation stream */
    internal InflateBlocks blocks;

    /// <summary>
    /// When false, ResetState starts at the block state and the blocks get no owning inflater, so
    /// neither header nor trailer is read.
    /// </summary>
    private bool active = true;

    public ZlibInflater()
    {
    }

    public ZlibInflater(bool flag)
    {
        this.active = flag;
    }

    /// <summary>
    /// These are the bytes SyncToMarker searches for; a match leaves the input just past them.
    /// </summary>
    private static byte[] syncPattern = new byte[] { 0x0, 0x0, 0xff, 0xff };

    /** True if the stream carries a zlib header and trailer. */
    internal bool IsActive()
    {
        return this.active;
    }

    internal void SetActive(bool flag)
    {
        this.active = flag;
    }

    internal int ResetState()
    {
        // Toss saved state and reset
        stream.SetTotalOut(0L);
        stream.SetTotalIn(0L);
        stream.SetMessage(null);

        // State 0 expects the header byte, and state 7 goes straight to block data. The next line
        // needs blocks to exist, so Initialize must run first.
        this.state = IsActive() ? 0 : 7;
        this.blocks.Reset(null);
        return 0;    // Z_OK
    }

    internal int ReleaseBlocks()
    {
        if (this.blocks != null)
            this.blocks.Free();
        // After this, ResetState and Inflate need a fresh Initialize before use.
        this.blocks = null;
        return 0;    // Z_OK
    }

    internal int Initialize(BitInput s, int w)
    {
        this.stream = s;
        this.stream.SetMessage(null);

        this.blocks = null;
        // Window bits must be 8 to 15; for example, 15 gives a 32768-byte window.
        if (w < 8 || w > 15)
        {
            this.ReleaseBlocks();
            throw new CodecException2(StringDecoder.DecodeString(313138604));
        }

        this.windowBits = w;

        // The block decoder gets this inflater only when a header and trailer are expected, and
        // null otherwise.
        this.blocks = new InflateBlocks(s, this.IsActive() ? this : null, 1 << w);

        // Initialize state
        this.ResetState();
        return 0;    // Z_OK
    }

    internal int Inflate(FlushMode flush)
    {
        int r, b;
        int tmp;

        if (stream.GetInputBuffer() == null)
        {
            throw new CodecException2(StringDecoder.DecodeString(313138615));
        }

        // Once a byte is consumed, r becomes f. Running out of input after that returns 0 normally
        // and -5 under Finish. Finding no input before any byte is consumed returns -5.
        int f = (flush == FlushMode.Finish) ? -5 : 0; // Z_BUF_ERROR : Z_OK
        r = -5;
        while (true)
        {
            switch (state)
            {
                case 0: // method
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.header = stream.GetInputBuffer()[b];

                        // The low nibble must be 8, and the high nibble plus 8 gives the window
                        // bits. For example, 0x78 means deflate with 15 bits. A window larger than
                        // the configured one is rejected.
                        if ((this.header & 15) != Z_DEFLATED)
                        {
                            state = 13;
                            stream.SetMessage(string.Format(StringDecoder.DecodeString(313138523), header));
                            // Setting markerCount to 5 keeps SyncToMarker from ever matching, so
                            // header errors cannot be resynchronised.
                            markerCount = 5;
                            continue;
                        }
                        if (((this.header >> 4) + 8) > windowBits)
                        {
                            state = 13;
                            stream.SetMessage(string.Format(StringDecoder.DecodeString(313138447), (this.header >> 4) + 8));
                            markerCount = 5;
                            continue;
                        }
                        this.state = 1;

                        goto case 1;
                    }
                case 1: // flag
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        tmp = stream.GetInputBuffer()[b] & 0xFF;

                        // The header and flag bytes, read as a 16-bit number, must be a multiple
                        // of 31. For 0x78 0x9C, 0x789C is 30876, which is 31 times 996. Bit 0x20
                        // is clear there, so decoding goes to the blocks.
                        if (((header << 8) + tmp) % 31 != 0)
                        {
                            state = 13;
                            stream.SetMessage(StringDecoder.DecodeString(313138479));
                            markerCount = 5;
                            continue;
                        }
                        if ((tmp & 0x20) == 0)
                        {
                            this.state = 7;
                            continue;
                        }
                        this.state = 2;

                        goto case 2;
                    }
                case 2: // dictionary, byte 4
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        // States 2 to 5 build the big-endian dictionary identifier. With a high
                        // first byte the int result is negative and sign-extends into the long,
                        // which does no harm because later comparisons cast to int.
                        this.accumulator = ((stream.GetInputBuffer()[b] & 0xFF) << 24) & unchecked((int)0xff000000);
                        this.state = 3;

                        goto case 3;
                    }
                case 3: // dictionary, byte 3
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator += ((stream.GetInputBuffer()[b] & 0xFF) << 16) & 0xff0000L;
                        this.state = 4;

                        goto case 4;
                    }
                case 4: // dictionary, byte 2
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator += ((stream.GetInputBuffer()[b] & 0xFF) << 8) & 0xff00L;
                        this.state = 5;

                        goto case 5;
                    }
                case 5: // dictionary, byte 1
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator += stream.GetInputBuffer()[b] & 0xffL;
                        // The identifier is left in stream.Checksum for SetDictionary to compare,
                        // and the caller sees code 2.
                        stream.Checksum = accumulator;
                        this.state = 6;
                        return 2; // Z_NEED_DICT
                    }
                case 6: // dictionary still needed
                    {
                        // Calling Inflate again without SetDictionary returns -2 once. The state
                        // then stays bad, so the next call throws and SetDictionary is refused;
                        // SetDictionary must come between the code-2 return and the next Inflate.
                        state = 13;
                        stream.SetMessage(StringDecoder.DecodeString(313137420));
                        markerCount = 0;
                        return -2; // Z_STREAM_ERROR
                    }
                case 7: // blocks
                    {
                        // Block results: -3 marks the stream bad with markerCount 0 so
                        // SyncToMarker can search, 0 becomes f, 1 means the blocks ended, and
                        // anything else is returned to the caller.
                        r = this.blocks.Inflate(r);
                        if (r == -3)
                        {
                            this.state = 13;
                            markerCount = 0;
                            continue;
                        }
                        if (r == 0)
                            r = f;

                        if (r != 1)
                            return r;

                        r = f;

                        this.blocks.Reset(this.checkBuffer);

                        // Without a header there is no trailer, so the stream ends here.
                        if (!IsActive())
                        {
                            state = 12;
                            continue;
                        }
                        state = 8;
                        goto case 8;
                    }
                case 8: // check, byte 4
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator = ((stream.GetInputBuffer()[b] & 0xFF) << 24) & unchecked((int)0xff000000);
                        this.state = 9;

                        goto case 9;
                    }
                case 9: // check, byte 3
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator += ((stream.GetInputBuffer()[b] & 0xFF) << 16) & 0xff0000L;
                        this.state = 10;

                        goto case 10;
                    }
                case 10: // check, byte 2
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator += ((stream.GetInputBuffer()[b] & 0xFF) << 8) & 0xff00L;
                        this.state = 11;

                        goto case 11;
                    }
                case 11: // check, byte 1
                    {
                        if (stream.GetAvailableIn() == 0)
                            return r;
                        r = f;
                        b = stream.GetAvailableIn();
                        stream.SetAvailableIn(b - 1);
                        stream.SetTotalIn(stream.GetTotalIn() + 1);
                        b = stream.GetNextIn();
                        stream.SetNextIn(b + 1);

                        this.accumulator += stream.GetInputBuffer()[b] & 0xffL;

                        // Only the low 32 bits are compared, so sign extension in the accumulator
                        // does not matter. A mismatch throws on the next pass of the loop.
                        if ((int)(this.checkBuffer[0]) != (int)(this.accumulator))
                        {
                            state = 13;
                            stream.SetMessage(StringDecoder.DecodeString(313138480));
                            markerCount = 5;
                            continue;
                        }
                        state = 12;
                        return 1; // Z_STREAM_END
                    }
                case 12: // done
                    return 1; // Z_STREAM_END
                // Error paths that continue land here and throw with the message stored on the
                // stream.
                case 13: // bad
                    throw new CodecException2(string.Format(StringDecoder.DecodeString(313138391), stream.GetMessage()));
                default:
                    throw new CodecException2(StringDecoder.DecodeString(313137265));
            }
        }
    }

    internal int SetDictionary(byte[] dictionary)
    {
        int index = 0;
        int length = dictionary.Length;
        // This is valid only while Inflate is paused waiting for a dictionary. A wrong dictionary
        // returns -3 and leaves that state, so another can be tried.
        if (state != 6)
        {
            throw new CodecException2(StringDecoder.DecodeString(313137265));
        }
        if ((int)(Adler32.UpdateChecksum(1L, dictionary, 0, dictionary.Length))
            != (int)(this.stream.Checksum))
        {
            return -3;   //Z_DATA_ERROR;
        }

        // Replaces the stored identifier with what Adler32 returns for no data.
        this.stream.Checksum = Adler32.UpdateChecksum(0L, (ByteBuffer2)null, 0, 0);

        // Only the last window-minus-one bytes are loaded. With 8 window bits and a 300-byte
        // dictionary, length becomes 255 and index 45.
        if (length >= (1 << windowBits))
        {
            length = (1 << windowBits) - 1;
            index = dictionary.Length - length;
        }
        this.blocks.LoadWindow(dictionary, index, length);
        state = 7;
        return 0; //Z_OK;
    }

    internal int SyncToMarker()
    {
        int k;
        int m, p;
        int n;

        // set up
        if (state != 13)
        {
            state = 13;
            markerCount = 0;
        }
        if ((k = stream.GetAvailableIn()) == 0)
            return -5; //null input buffer error

        n = k;

        m = stream.GetNextIn();

        // search
        p = markerCount;
        // p counts matched marker bytes and carries over between calls through markerCount. A zero
        // that breaks a match keeps the trailing zeros usable, so p=2 stays 2 and p=3 drops to 1.
        // Example: 00 00 00 FF FF moves p through 1, 2, 2, 3, 4.
        while (n != 0 && p < 4)
        {
            if (stream.GetInputBuffer()[m] == syncPattern[p])
            {
                p++;
            }
            else if (stream.GetInputBuffer()[m] != 0)
            {
                p = 0;
            }
            else
            {
                p = 4 - p;
            }
            m++;
            n--;
        }

        // restore
        stream.SetTotalIn(stream.GetTotalIn() + (m - stream.GetNextIn()));
        stream.SetNextIn(m);
        stream.SetAvailableIn(n);
        markerCount = p;

        // return no joy or set up to restart on a new block
        if (p != 4)
            return -3;  //DATA ERROR
        // ResetState clears the byte totals and sets the header state. The totals are therefore
        // saved and restored around it, and the state is then forced to blocks.
        long r1 = stream.GetTotalIn();
        long w1 = stream.GetTotalOut();
        ResetState();
        stream.SetTotalIn(r1);
        stream.SetTotalOut(w1);

        this.state = 7;
        return 0;
    }

    internal int GetAvailable(BitInput s)
    {
        // The argument is ignored; the answer comes from the block decoder.
        return this.blocks.IsFinished();
    }
}
