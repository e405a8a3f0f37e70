/// <summary>
/// Adapts a CompressionStream to the strip-codec hooks of DecoderBase. The read hooks fill caller
/// buffers from the owner's raw data; the write hooks feed caller bytes in and flush full output
/// buffers through the owner. The flags field records the prepared mode: bit 1 is set by Finish and
/// bit 2 by FinishWrite. Switching modes, or calling Flush, first ends the other mode.
/// previousState is the level used when preparing to write. Failures are reported through
/// ErrorReporter2 and returned as false, not thrown.
/// </summary>
internal sealed class DeflateStream : DecoderBase
{
    public int previousState;
    public int flags;
    private ByteSource7 qualityHandler;
    public CompressionStream inflater = new CompressionStream();
    public DeflateStream(ErrorReporter2 reporter, Descriptor2 descriptor, string name)
        : base(reporter, descriptor, name)
    {
        qualityHandler = new ZipQualityHandler();
    }

    public override bool ResetState()
    {
        // Registers the one codec-specific field before any read or write relies on it.
        Owner.MergeFieldInfo(Fields, Fields.Length);
        // -1 is the level handed to InitDefaultLevel unless something later changes previousState.
        previousState = -1;
        flags = 0;
        InitPredictor(qualityHandler);
        return true;
    }

    public override bool CanRead()
    {
        return true;
    }

    public override bool CanWrite()
    {
        return true;
    }

    public override bool BeginRead(short plane)
    {
        return PreDecode(plane);
    }

    public override bool BeginWrite(short plane)
    {
        return PreEncode(plane);
    }

    public override bool Drain()
    {
        return PostEncode();
    }

    /// <summary>
    /// Ends whichever mode is active and clears flags, so the next Finish or FinishWrite starts the
    /// stream afresh.
    /// </summary>
    public override void Flush()
    {
        Cleanup();
    }

    public override bool Finish()
    {
        return PrepareDecoder();
    }

    public override bool Inflate(byte[] buffer, int offset, int count, short plane)
    {
        return DecodeBlock(buffer, offset, count, plane);
    }

    public override bool InflateChunk(byte[] buffer, int offset, int count, short plane)
    {
        return DecodeBlock(buffer, offset, count, plane);
    }

    public override bool InflateTail(byte[] buffer, int offset, int count, short plane)
    {
        return DecodeBlock(buffer, offset, count, plane);
    }

    public override bool FinishWrite()
    {
        return PrepareEncoder();
    }

    public override bool WriteBlock(byte[] buffer, int offset, int count, short plane)
    {
        return EncodeBlock(buffer, offset, count, plane);
    }

    public override bool WriteChunk(byte[] buffer, int offset, int count, short plane)
    {
        return EncodeBlock(buffer, offset, count, plane);
    }

    public override bool WriteTail(byte[] buffer, int offset, int count, short plane)
    {
        return EncodeBlock(buffer, offset, count, plane);
    }

    private void Cleanup()
    {
        CleanupPredictor();
        // Only one mode is ended: bit 2 is tested first and returns, so bit 1 is handled only when
        // bit 2 is clear.
        if ((flags & 2) != 0)
        {
            inflater.EndInflate();
            flags = 0;
            return;
        }
        if ((flags & 1) != 0)
        {
            inflater.FinishDeflate();
            flags = 0;
        }
    }

    /// <summary>
    /// Fills exactly count bytes at offset in the caller's buffer; with count 4096, the loop runs
    /// until OutputAvailable reaches 0, the stream reports its end (status 1), or an error stops
    /// it.
    /// </summary>
    private bool DecodeBlock(byte[] buffer, int offset, int count, short plane)
    {
        inflater.OutputBuffer = buffer;
        inflater.OutputIndex = offset;
        inflater.OutputAvailable = count;
        do
        {
            int status = inflater.DeflateWithFlush(1);
            if (status == 1)
            {
                break;
            }
            // Status -3 is reported together with the owner's row, and then the stream tries to
            // resynchronize; decoding continues only if SyncDeflate returns 0.
            if (status == -3)
            {
                ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459308), StringTable.GetString(1247459292), new object[]
                {
                    Owner.Name,
                    Owner.Row,
                    inflater.Message
                });
                if (inflater.SyncDeflate() != 0)
                {
                    return false;
                }
            }
            else
            {
                // Any other nonzero status ends this block with a report and false.
                if (status != 0)
                {
                    ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459308), StringTable.GetString(1247459245), new object[]
                    {
                        Owner.Name,
                        inflater.Message
                    });
                    return false;
                }
            }
        }
        while (inflater.OutputAvailable > 0);
        // Reached when the stream ended early; the report gives how many bytes are still missing,
        // for example 100 when only 3996 of 4096 arrived.
        if (inflater.OutputAvailable != 0)
        {
            ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459308), StringTable.GetString(1247459210), new object[]
            {
                Owner.Name,
                Owner.Row,
                inflater.OutputAvailable
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Consumes all of the caller's input; whenever the output buffer fills, the owner flushes a
    /// full RawDataSize block and the buffer is reused from index 0.
    /// </summary>
    private bool EncodeBlock(byte[] buffer, int offset, int count, short plane)
    {
        inflater.InputBuffer = buffer;
        inflater.InputIndex = offset;
        inflater.InputAvailable = count;
        do
        {
            if (inflater.InflateStep(0) != 0)
            {
                ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459157), StringTable.GetString(1247459141), new object[]
                {
                    Owner.Name,
                    inflater.Message
                });
                return false;
            }
            if (inflater.OutputAvailable == 0)
            {
                Owner.RawCount = Owner.RawDataSize;
                Owner.FlushData();
                inflater.OutputBuffer = Owner.RawData;
                inflater.OutputIndex = 0;
                inflater.OutputAvailable = Owner.RawDataSize;
            }
        }
        while (inflater.InputAvailable > 0);
        return true;
    }

    private bool PostEncode()
    {
        // With no input left, status 4 asks the stream to finish, and the loop keeps flushing
        // partial output until status 1 marks the end.
        inflater.InputAvailable = 0;
        int status;
        do
        {
            status = inflater.InflateStep(4);
            // The unsigned cast lets only statuses 0 and 1 through; negative values become large
            // and fall to the error branch.
            if ((uint)status <= 1u)
            {
                // Only the bytes actually produced are flushed: RawCount is the buffer size minus
                // the space still free, for example 8192 - 5000 = 3192.
                if (inflater.OutputAvailable != Owner.RawDataSize)
                {
                    Owner.RawCount = Owner.RawDataSize - inflater.OutputAvailable;
                    Owner.FlushData();
                    inflater.OutputBuffer = Owner.RawData;
                    inflater.OutputIndex = 0;
                    inflater.OutputAvailable = Owner.RawDataSize;
                }
            }
            else
            {
                ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459111), StringTable.GetString(1247459245), new object[]
                {
                    Owner.Name,
                    inflater.Message
                });
                return false;
            }
        }
        while (status != 1);
        return true;
    }

    private bool PreDecode(short plane)
    {
        // Runs SetupDecode while bit 1 is clear, then points the stream's input at the owner's
        // RawCount bytes of raw data before reinitializing it.
        if ((flags & 1) == 0)
        {
            SetupDecode();
        }
        inflater.InputBuffer = Owner.RawData;
        inflater.InputIndex = 0;
        inflater.InputAvailable = Owner.RawCount;
        return inflater.InitDefault() == 0;
    }

    private bool PreEncode(short plane)
    {
        // Runs SetupEncode unless flags is exactly 2, then aims the output at the whole raw
        // buffer.
        if (flags != 2)
        {
            SetupEncode();
        }
        inflater.OutputBuffer = Owner.RawData;
        inflater.OutputIndex = 0;
        inflater.OutputAvailable = Owner.RawDataSize;
        return inflater.InitDefaultLevel(previousState) == 0;
    }

    private bool PrepareDecoder()
    {
        // An active bit-2 mode is ended before the stream is initialized for reading.
        if ((flags & 2) != 0)
        {
            inflater.EndInflate();
            flags = 0;
        }
        if (inflater.InitDefault() != 0)
        {
            ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459083), StringTable.GetString(1247143569), new object[]
            {
                Owner.Name,
                inflater.Message
            });
            return false;
        }
        // Setting bit 1 tells Cleanup and PrepareEncoder which mode to end.
        flags |= 1;
        return true;
    }

    private bool PrepareEncoder()
    {
        // An active bit-1 mode is ended before the stream is initialized at level previousState.
        if ((flags & 1) != 0)
        {
            inflater.FinishDeflate();
            flags = 0;
        }
        if (inflater.InitDefaultLevel(previousState) != 0)
        {
            ErrorReporter2.Report(Owner, Owner.ClientData, StringTable.GetString(1247459070), StringTable.GetString(1247143569), new object[]
            {
                Owner.Name,
                inflater.Message
            });
            return false;
        }
        flags |= 2;
        return true;
    }

    /// <summary>
    /// The quality tag is the only codec-specific field; ResetState merges it into the owner.
    /// </summary>
    private static readonly FormatEntry[] Fields = new FormatEntry[]
    {
        new FormatEntry(TiffTag.ZIPQUALITY, 0, 0, TiffFieldType.NOTYPE, 0, true, false, string.Empty)
    };
}
