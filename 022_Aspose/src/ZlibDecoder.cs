/*
 * Decodes a zlib stream through a resumable state machine kept in State, so Inflate can return
 * whenever input runs out and carry on at the next call. Initialize must come first: it checks the
 * window size, creates the block decoder and calls Reset. With checksums enabled, the header, an
 * optional dictionary ID and the trailer are read around the block data; otherwise decoding begins
 * directly at the blocks.
 */
#region Using Directives


#endregion

/// <summary>
/// Decodes a zlib wrapped or raw deflate stream.
/// </summary>
internal sealed class ZlibDecoder
{
    private static byte[] SyncMarker = new byte[] { 0, 0, 255, 255 };

    /// <summary>
    /// State 0 and 1 read the header, 2 to 5 the dictionary ID, 6 waits for SetDictionary, 7
    /// decodes blocks and 8 to 11 read the trailer. State 12 means done, and 13 is the error state
    /// that throws.
    /// </summary>
    internal int State;

    internal DeflateStreamState Stream;

    internal int Header;

    internal long CheckValue;

    /// <summary>
    /// Set to 5 or 0 on errors. SyncToMarker also uses it to hold the number of marker bytes
    /// matched so far, across calls.
    /// </summary>
    internal int FailureCode;

    internal int WindowBits;

    internal InflateBlocks Blocks;

    /// <summary>
    /// Handed to Blocks.Reset; its first element is what the trailer is compared against.
    /// </summary>
    internal long[] ExpectedCheck = new long[1];

    private bool useChecksum = true;

    public ZlibDecoder()
    {
    }

    public ZlibDecoder(bool useChecksum)
    {
        this.useChecksum = useChecksum;
    }

    internal bool GetUseChecksum()
    {
        return useChecksum;
    }

    internal void SetUseChecksum(bool value)
    {
        useChecksum = value;
    }

    internal int Reset()
    {
        Stream.SetTotalOut(0L);
        Stream.SetTotalIn(0L);
        Stream.SetMessage(null);
        // Without checksums the header is skipped and decoding starts at the block stage.
        State = GetUseChecksum() ? 0 : 7;
        Blocks.Reset(null);
        return 0;
    }

    internal int End()
    {
        if (Blocks != null)
        {
            Blocks.Free();
        }

        Blocks = null;
        return 0;
    }

    internal int Initialize(DeflateStreamState stream, int windowBits)
    {
        Stream = stream;
        Stream.SetMessage(null);
        Blocks = null;

        // The window holds 2 to the power windowBits bytes, so 8 to 15 allows 256 up to 32768.
        // Outside that range the blocks are released before the throw.
        if (windowBits < 8 || windowBits > 15)
        {
            End();
            throw new CodecException(StringTable.DecodeString(2109706017));
        }

        WindowBits = windowBits;
        Blocks = new InflateBlocks(stream, GetUseChecksum() ? this : null, 1 << windowBits);
        Reset();
        return 0;
    }

    internal int Inflate(FlushMode flush)
    {
        if (Stream.GetInputStream() == null)
        {
            throw new CodecException(StringTable.DecodeString(2109706072));
        }

        // A call that consumes no input at all returns -5. Once a byte has been consumed, running
        // out of input returns 0, or -5 when flush is Finish.
        int failure = flush == FlushMode.Finish ? -5 : 0;
        int result = -5;

        while (true)
        {
            switch (State)
            {
                case 0:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    Header = ReadInputByte();
                    // The low four bits must be 8, the deflate method, and the high four bits plus
                    // 8 give a window size that may not exceed WindowBits; 0x78 means deflate with
                    // window 15.
                    if ((Header & 15) != 8)
                    {
                        State = 13;
                        Stream.SetMessage(string.Format(StringTable.DecodeString(2109706100), Header));
                        FailureCode = 5;
                        break;
                    }

                    if ((Header >> 4) + 8 > WindowBits)
                    {
                        State = 13;
                        Stream.SetMessage(string.Format(StringTable.DecodeString(2109705856), (Header >> 4) + 8));
                        FailureCode = 5;
                        break;
                    }

                    State = 1;
                    break;

                case 1:
                {
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    int flag = ReadInputByte() & 255;
                    // The first two bytes, read as a big-endian number, must be a multiple of 31:
                    // 0x78 0x9C gives 30876 = 31 × 996. The bit with value 32 in the second byte
                    // says whether a dictionary ID follows.
                    if (((Header << 8) + flag) % 31 != 0)
                    {
                        State = 13;
                        Stream.SetMessage(StringTable.DecodeString(2109705888));
                        FailureCode = 5;
                        break;
                    }

                    if ((flag & 32) == 0)
                    {
                        State = 7;
                        break;
                    }

                    State = 2;
                    break;
                }

                case 2:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    // The four ID bytes are big-endian, each masked into its own byte position, so
                    // 0x12 0x34 0x56 0x78 gives 0x12345678.
                    CheckValue = (ReadInputByte() & 255) << 24 & -16777216;
                    State = 3;
                    break;

                case 3:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    CheckValue += (ReadInputByte() & 255) << 16 & 16711680L;
                    State = 4;
                    break;

                case 4:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    CheckValue += (ReadInputByte() & 255) << 8 & 65280L;
                    State = 5;
                    break;

                case 5:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    CheckValue += ReadInputByte() & 255L;
                    Stream.Checksum = CheckValue;
                    State = 6;
                    // Returns 2 to ask the caller for the preset dictionary; the ID stays in
                    // Stream.Checksum for SetDictionary to check.
                    return 2;

                case 6:
                    // Calling Inflate again instead of SetDictionary returns -2 and leaves the
                    // decoder in the error state.
                    State = 13;
                    Stream.SetMessage(StringTable.DecodeString(2109704848));
                    FailureCode = 0;
                    return -2;

                case 7:
                    // A result of -3 switches to the error state, which throws on the next loop
                    // pass. A result of 0 becomes the flush-dependent code, and anything other
                    // than 1 is returned unchanged; 1 means the last block has ended.
                    result = Blocks.Process(result);
                    if (result == -3)
                    {
                        State = 13;
                        FailureCode = 0;
                        break;
                    }

                    if (result == 0)
                    {
                        result = failure;
                    }

                    if (result != 1)
                    {
                        return result;
                    }

                    result = failure;
                    Blocks.Reset(ExpectedCheck);
                    if (!GetUseChecksum())
                    {
                        State = 12;
                        break;
                    }

                    State = 8;
                    break;

                case 8:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    CheckValue = (ReadInputByte() & 255) << 24 & -16777216;
                    State = 9;
                    break;

                case 9:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    CheckValue += (ReadInputByte() & 255) << 16 & 16711680L;
                    State = 10;
                    break;

                case 10:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    CheckValue += (ReadInputByte() & 255) << 8 & 65280L;
                    State = 11;
                    break;

                case 11:
                    if (Stream.GetInputAvailable() == 0)
                    {
                        return result;
                    }

                    result = failure;
                    CheckValue += ReadInputByte() & 255L;
                    // Only the low 32 bits are compared, so a value that the first shift
                    // sign-extended still matches.
                    if ((int)ExpectedCheck[0] == (int)CheckValue)
                    {
                        State = 12;
                        break;
                    }

                    State = 13;
                    Stream.SetMessage(StringTable.DecodeString(2109705949));
                    FailureCode = 5;
                    break;

                case 12:
                    return 1;

                case 13:
                    throw new CodecException(string.Format(StringTable.DecodeString(2109705976), Stream.GetMessage()));

                default:
                    throw new CodecException(StringTable.DecodeString(2109704813));
            }
        }
    }

    internal int SetDictionary(byte[] dictionary)
    {
        int index = 0;
        int length = dictionary.Length;

        if (State != 6)
        {
            throw new CodecException(StringTable.DecodeString(2109704813));
        }

        // The value from Adler322.Compute, started at 1, must equal the ID from the header;
        // otherwise -3 is returned and the state stays at 6.
        if ((int)Adler322.Compute(1L, dictionary, 0, dictionary.Length) != (int)Stream.Checksum)
        {
            return -3;
        }

        Stream.Checksum = Adler322.Compute(0L, (PagedMemoryStream)null, 0, 0);

        // Only the last 2^WindowBits - 1 bytes are kept: with WindowBits 15, a 40000-byte
        // dictionary keeps 32767 bytes starting at index 7233.
        if (length >= 1 << WindowBits)
        {
            length = (1 << WindowBits) - 1;
            index = dictionary.Length - length;
        }

        Blocks.SetDictionary(dictionary, index, length);
        State = 7;
        return 0;
    }

    internal int SyncToMarker()
    {
        if (State != 13)
        {
            State = 13;
            FailureCode = 0;
        }

        int available;
        if ((available = Stream.GetInputAvailable()) == 0)
        {
            return -5;
        }

        int index = Stream.GetInputIndex();
        int found = FailureCode;

        // Each byte is compared with the marker at the current match count. A zero that arrives
        // where 255 is expected keeps part of the match: after 0, 0 another 0 still leaves two
        // zeros matched, and after 0, 0, 255 a 0 leaves one.
        for (; available != 0 && found < 4; available--)
        {
            if (Stream.GetInputStream()[index] == SyncMarker[found])
            {
                found++;
            }
            else if (Stream.GetInputStream()[index] != 0)
            {
                found = 0;
            }
            else
            {
                found = 4 - found;
            }

            index++;
        }

        // The scanned bytes are consumed even when no marker is found, and the match count is
        // saved for the next call.
        Stream.SetTotalIn(Stream.GetTotalIn() + (index - Stream.GetInputIndex()));
        Stream.SetInputIndex(index);
        Stream.SetInputAvailable(available);
        FailureCode = found;

        if (found != 4)
        {
            return -3;
        }

        // Reset zeroes the totals, so they are saved and then restored. Decoding resumes at the
        // block stage without reading a header.
        long totalIn = Stream.GetTotalIn();
        long totalOut = Stream.GetTotalOut();
        Reset();
        Stream.SetTotalIn(totalIn);
        Stream.SetTotalOut(totalOut);
        State = 7;
        return 0;
    }

    internal int SyncPoint(DeflateStreamState stream)
    {
        return Blocks.SyncPoint();
    }

    private int ReadInputByte()
    {
        Stream.SetInputAvailable(Stream.GetInputAvailable() - 1);
        Stream.SetTotalIn(Stream.GetTotalIn() + 1L);
        int index = Stream.GetInputIndex();
        Stream.SetInputIndex(index + 1);
        return Stream.GetInputStream()[index];
    }
}
