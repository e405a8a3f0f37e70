/*
 * Decodes a zlib stream as a resumable state machine. Decompress steps through the header (method
 * byte, flag byte, optional dictionary id), hands the compressed blocks to DeflateWindow, then
 * reads and checks the four-byte trailer. State, CompressionInfo and the partly assembled
 * ReadChecksum persist between calls, so a call that runs out of input returns and the next call
 * continues where it stopped. Initialize must run first, because it attaches the ZlibStream and
 * creates the Window that Reset, Decompress, SetDictionary and SyncFlush all use. With usingWindow
 * false there is no header or trailer, and decoding starts at Blocks and ends at Done.
 */
using System;

#region Used namespaces

using global::ZenviNor;
#endregion

internal sealed class ZlibInflater
{
    /// <summary>
    /// These are the states of Decompress in the order a wrapped stream passes through them.
    /// Reaching Bad throws.
    /// </summary>
    private const int Method = 0;
    private const int Flag = 1;
    private const int Dict4 = 2;
    private const int Dict3 = 3;
    private const int Dict2 = 4;
    private const int Dict1 = 5;
    private const int Dict0 = 6;
    private const int Blocks = 7;
    private const int Check4 = 8;
    private const int Check3 = 9;
    private const int Check2 = 10;
    private const int Check1 = 11;
    private const int Done = 12;
    private const int Bad = 13;

    /// <summary>
    /// Zero and positive values report progress, and negative values report errors.
    /// </summary>
    private const int Ok = 0;
    private const int StreamEnd = 1;
    private const int NeedDict = 2;
    private const int StreamError = -2;
    private const int DataError = -3;
    private const int BufError = -5;

    /// <summary>
    /// Deflated is the required low nibble of the method byte, and PresetDict is the flag-byte bit
    /// that announces a dictionary id.
    /// </summary>
    private const int Deflated = 8;
    private const int PresetDict = 0x20;

    internal int State;		// current inflate mode

    internal ZlibStream Buffer;

    // mode dependent information
    internal int CompressionInfo;	// if FLAGS, method byte

    // if CHECK, check values to compare
    internal long[] ChecksumBuffer = new long[1];	// computed check value
    internal long ReadChecksum;			// stream check value

    // if BAD, inflateSync's marker bytes count
    internal int marker;

    // mode independent information
    internal int WindowBits;		// log2(window size)  (8..15)

    /// <summary>
    /// Initialize creates it with 1 &lt;&lt; WindowBits as its size, for example 32768 for 15. It
    /// is null before that and after ReleaseWindow.
    /// </summary>
    internal DeflateWindow Window;

    /// <summary>
    /// When false, Reset starts at Blocks, DeflateWindow gets null in place of this inflater, and
    /// the trailer check is skipped.
    /// </summary>
    private bool usingWindow = true;

    #region Constructors

    public ZlibInflater()
    {
    }

    public ZlibInflater(bool usingWindow)
    {
        this.usingWindow = usingWindow;
    }
    #endregion

    /// <summary>
    /// The four bytes SyncFlush searches for, in order.
    /// </summary>
    static byte[] mark = new byte[] { 0, 0, (byte)0xff, (byte)0xff };

    #region Methods

    internal bool IsUsingWindow()
    {
        return usingWindow;
    }

    internal void SetUsingWindow(bool value)
    {
        usingWindow = value;
    }

    /// <summary>
    /// Needs Buffer and Window from Initialize. It clears the counters and header text and picks
    /// the start state from usingWindow.
    /// </summary>
    internal int Reset()
    {
        Buffer.SetTotalOut(0L);
        Buffer.SetTotalIn(0L);
        Buffer.SetHeaderText(null);

        State = IsUsingWindow() ? Method : Blocks;
        Window.Reset(null);
        return Ok;
    }

    /// <summary>
    /// With no window it just returns Ok.
    /// </summary>
    internal int ReleaseWindow()
    {
        if (Window != null)
            Window.Free();
        Window = null;
        return Ok;
    }

    internal int Initialize(ZlibStream stream, int windowBits)
    {
        Buffer = stream;
        Buffer.SetHeaderText(null);
        Window = null;

        // An out-of-range value releases the window and throws before WindowBits is changed.
        if (windowBits < 8 || windowBits > 15)
        {
            ReleaseWindow();
            throw new InflateException(ResourceStrings2.GetString(-922974750));
        }
        WindowBits = windowBits;

        Window = new DeflateWindow(stream, IsUsingWindow() ? this : null, 1 << windowBits);

        Reset();
        return Ok;
    }

    internal int Decompress(FlushMode flush)
    {
        int r;
        int b;
        int result;

        if (Buffer.GetStream() == null)
            throw new InflateException(ResourceStrings2.GetString(-922974725));

        // r is what a call reports once it has consumed input: BufError under FlushMode.Finish,
        // otherwise Ok. result starts as BufError, so a call that consumes nothing reports
        // BufError.
        r = flush == FlushMode.Finish ? BufError : Ok;
        result = BufError;

        while (true)
        {
            switch (State)
            {
                case Method:
                    // Running out of input leaves State unchanged, so the next call resumes at
                    // this byte.
                    if (Buffer.GetAvailableBytes() == 0)
                        return result;
                    result = r;

                    CompressionInfo = ReadByte();
                    // Example: 0x78 has 8 in its low nibble and 7 in its high nibble, which needs
                    // 7 + 8 = 15 window bits.
                    if ((CompressionInfo & 0xf) != Deflated)
                    {
                        State = Bad;
                        Buffer.SetHeaderText(string.Format(ResourceStrings2.GetString(-922974753), CompressionInfo));
                        marker = 5;		// can't try inflateSync
                        continue;
                    }
                    if ((CompressionInfo >> 4) + 8 > WindowBits)
                    {
                        State = Bad;
                        Buffer.SetHeaderText(string.Format(ResourceStrings2.GetString(-922974845), (CompressionInfo >> 4) + 8));
                        marker = 5;		// can't try inflateSync
                        continue;
                    }
                    State = Flag;
                    goto case Flag;
                case Flag:
                    if (Buffer.GetAvailableBytes() == 0)
                        return result;
                    result = r;

                    b = ReadByte() & 0xff;

                    // The two header bytes read as a big-endian number must be a multiple of 31.
                    // For example, 0x78 0x9C gives 30876 = 31 * 996, and 0x9C has the 0x20 bit
                    // clear, so decoding goes straight to Blocks.
                    if (((CompressionInfo << 8) + b) % 31 != 0)
                    {
                        State = Bad;
                        Buffer.SetHeaderText(ResourceStrings2.GetString(-922974877));
                        marker = 5;		// can't try inflateSync
                        continue;
                    }

                    if ((b & PresetDict) == 0)
                    {
                        State = Blocks;
                        continue;
                    }
                    State = Dict4;
                    goto case Dict4;
                case Dict4:
                    if (Buffer.GetAvailableBytes() == 0)
                        return result;
                    result = r;

                    // The four id bytes arrive big-endian across these states. A top byte of 0x80
                    // or more makes the int negative when widened to long, which does no harm
                    // because the later comparisons cast both values to int.
                    ReadChecksum = ((ReadByte() & 0xff) << 24) & unchecked((int)0xff000000);
                    State = Dict3;
                    goto case Dict3;
                case Dict3:
                    if (Buffer.GetAvailableBytes() == 0)
                        return result;
                    result = r;

                    ReadChecksum += ((ReadByte() & 0xff) << 16) & 0xff0000L;
                    State = Dict2;
                    goto case Dict2;
                case Dict2:
                    if (Buffer.GetAvailableBytes() == 0)
                        return result;
                    result = r;

                    ReadChecksum += ((ReadByte() & 0xff) << 8) & 0xff00L;
                    State = Dict1;
                    goto case Dict1;
                case Dict1:
                    if (Buffer.GetAvailableBytes() == 0)
                        return result;

                    // The full id goes into Buffer.Adler and the call returns NeedDict, so the
                    // caller must call SetDictionary before decoding again.
                    ReadChecksum += ReadByte() & 0xffL;
                    Buffer.Adler = ReadChecksum;
                    State = Dict0;
                    return NeedDict;
                // Reached only when Decompress runs again without a successful SetDictionary.
                case Dict0:
                    State = Bad;
                    Buffer.SetHeaderText(ResourceStrings2.GetString(-922975966));
                    marker = 0;       // can try inflateSync
                    return StreamError;

                case Blocks:
                    // Ok is turned into r, StreamEnd moves on to the trailer, and any other code
                    // is returned as it is. A data error sets Bad, so the next pass of the loop
                    // throws.
                    result = Window.Process(result);
                    if (result == DataError)
                    {
                        State = Bad;
                        marker = 0;       // can try inflateSync
                        continue;
                    }
                    if (result == Ok)
                    {
                        result = r;
                    }
                    if (result != StreamEnd)
                    {
                        return result;
                    }
                    result = r;
                    // ChecksumBuffer is handed to Window.Reset here, and its first element is
                    // compared with the trailer in Check1.
                    Window.Reset(ChecksumBuffer);
                    if (!IsUsingWindow())
                    {
                        State = Done;
                        continue;
                    }
                    State = Check4;
                    goto case Check4;
                case Check4:
                    // Unlike the header states, a missing trailer byte always reports BufError.
                    if (Buffer.GetAvailableBytes() == 0)
                        return BufError;
                    result = r;

                    ReadChecksum = ((ReadByte() & 0xff) << 24) & unchecked((int)0xff000000);
                    State = Check3;
                    goto case Check3;
                case Check3:
                    if (Buffer.GetAvailableBytes() == 0)
                        return BufError;
                    result = r;

                    ReadChecksum += ((ReadByte() & 0xff) << 16) & 0xff0000L;
                    State = Check2;
                    goto case Check2;
                case Check2:
                    if (Buffer.GetAvailableBytes() == 0)
                        return BufError;
                    result = r;

                    ReadChecksum += ((ReadByte() & 0xff) << 8) & 0xff00L;
                    State = Check1;
                    goto case Check1;
                case Check1:
                    if (Buffer.GetAvailableBytes() == 0)
                        return BufError;
                    result = r;

                    ReadChecksum += ReadByte() & 0xffL;

                    // Only the low 32 bits of the computed and the read values are compared.
                    if ((int)ChecksumBuffer[0] != (int)ReadChecksum)
                    {
                        State = Bad;
                        Buffer.SetHeaderText(ResourceStrings2.GetString(-922974906));
                        marker = 5;       // can't try inflateSync
                        continue;
                    }
                    State = Done;
                    goto case Done;
                case Done:
                    return StreamEnd;

                case Bad:
                    // Errors that continue the loop end here and throw with the message stored in
                    // the header text.
                    throw new InflateException(string.Format(ResourceStrings2.GetString(-922974885), Buffer.GetHeaderText()));

                default:
                    throw new InflateException(ResourceStrings2.GetString(-922975707));
            }
        }
    }

    internal int SetDictionary(byte[] dictionary)
    {
        int index = 0;
        int length = dictionary.Length;
        // Valid only right after Decompress has returned NeedDict.
        if (State != Dict0)
            throw new InflateException(ResourceStrings2.GetString(-922975707));

        // A dictionary whose checksum, starting from 1, differs from the id in the header returns
        // DataError. State stays at Dict0, so a correct dictionary can still be supplied.
        if ((int)Adler322.Update(1L, dictionary, 0, dictionary.Length) != (int)Buffer.Adler)
            return DataError;

        Buffer.Adler = Adler322.UpdateFromReader(0L, null, 0, 0);

        // Only the last window size minus one bytes are kept. For example, WindowBits 15 and a
        // 40000-byte dictionary give length 32767 from index 7233.
        if (length >= (1 << WindowBits))
        {
            length = (1 << WindowBits) - 1;
            index = dictionary.Length - length;
        }
        Window.SetDictionary(dictionary, index, length);
        State = Blocks;
        return Ok;
    }

    internal int SyncFlush()
    {
        int n;       /* number of bytes to look at */
        int p = 0;
        int m = 0;   // number of marker bytes found in a row
        long r, w;   // temporaries to save total_in and total_out

        // A fresh search starts with no marker bytes matched, while one already in Bad continues
        // from marker. A marker of 5 fails the m < 4 test, so no search runs and DataError is
        // returned.
        if (State != Bad)
        {
            State = Bad;
            marker = 0;
        }
        n = Buffer.GetAvailableBytes();

        if (n == 0)
            return BufError;
        p = Buffer.GetStreamOffset();
        m = marker;

        // search
        while (n != 0 && m < 4)
        {
            // A zero that breaks the pattern still counts toward a new match. After 00 00 FF (m
            // 3), a 00 sets m to 1; after 00 00, another 00 leaves m at 2.
            if (Buffer.GetStream()[p] == mark[m])
            {
                m++;
            }
            else if (Buffer.GetStream()[p] != 0)
            {
                m = 0;
            }
            else
            {
                m = 4 - m;
            }
            p++; n--;
        }

        // restore
        Buffer.SetTotalIn(Buffer.GetTotalIn() + (p - Buffer.GetStreamOffset()));
        // The input offset and totals move past every byte scanned, whether it matched or not.
        Buffer.SetStreamOffset(p);

        Buffer.SetAvailableBytes(n);

        marker = m;

        // return no joy or set up to restart on a new block
        if (m != 4)
        {
            return DataError;
        }

        // Reset zeroes the byte totals, so they are saved and restored around it. State is then
        // forced to Blocks even for a windowed stream.
        r = Buffer.GetTotalIn(); w = Buffer.GetTotalOut();
        Reset();
        Buffer.SetTotalIn(r); Buffer.SetTotalOut(w);

        State = Blocks;
        return Ok;
    }

    /// <summary>
    /// Delegates to the window's SyncPoint.
    /// </summary>
    internal int GetAvailableOutput(ZlibStream stream)
    {
        return Window.SyncPoint();
    }

    /// <summary>
    /// Consumes one input byte and updates the available count, total and offset. It does not check
    /// availability itself, so every caller tests GetAvailableBytes first.
    /// </summary>
    private int ReadByte()
    {
        Buffer.SetAvailableBytes(Buffer.GetAvailableBytes() - 1);
        Buffer.SetTotalIn(Buffer.GetTotalIn() + 1L);
        ByteBuffer10 input = Buffer.GetStream();
        int offset = Buffer.GetStreamOffset();
        Buffer.SetStreamOffset(offset + 1);
        return input[offset];
    }
    #endregion
}
