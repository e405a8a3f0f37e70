/// <summary>
/// Write-only stream that compresses bytes through a Deflater into BaseStream. Each Write points
/// the deflater at the caller's buffer and loops: it fills OutputBuffer, deflates, and copies the
/// produced bytes to the base stream. Dispose runs FinishCompression once, which drains the
/// remaining output with the finish flag and, when noHeader is set, appends a CRC-32 and an input
/// byte count. The deflater and output buffer are created lazily. Fields marked Serialized,
/// together with BaseStreamBytes, let the stream's state be captured and restored.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class ZlibCompressionStream2 : System.IO.Stream {
    /// <summary>
    /// Allocated on first use with BufferSize (8192) bytes and reused by every deflate call.
    /// </summary>
    [Serialized]
    protected internal byte[] OutputBuffer;

    protected internal System.IO.Stream BaseStream;

    /// <summary>
    /// Created only when noHeader is set; otherwise GetChecksumValue returns 0 and no trailer is
    /// written.
    /// </summary>
    [Serialized]
    private Crc32 checksum;

    [Serialized]
    private bool leaveOpen;

    [Serialized]
    private int compressionLevel;

    [Serialized]
    private bool noHeader;

    [Serialized]
    private bool disposed;

    [Serialized]
    private Deflater deflater;

    [Serialized]
    protected internal int BufferSize = 8192;

    public ZlibCompressionStream2(System.IO.Stream stream, int level, bool noHeader, bool leaveOpen) {
        BaseStream = stream;
        this.leaveOpen = leaveOpen;
        // level and noHeader go to Deflater.Initialize on first use.
        compressionLevel = level;
        this.noHeader = noHeader;
        if (this.noHeader) {
            checksum = new Crc32();
        }
    }

    [DefaultConstructor]
    private protected ZlibCompressionStream2() {
    }

    public override bool CanRead {
        get {
            return false;
        }
    }

    public override bool CanSeek {
        get {
            return false;
        }
    }

    public override bool CanWrite {
        get {
            return BaseStream.CanWrite;
        }
    }

    public override long Length {
        get {
            // Returns the base stream's length, not the number of bytes written to this stream.
            return BaseStream.Length;
        }
    }

    public override long Position {
        get {
            throw new System.NotSupportedException();
        }
        set {
            throw new System.NotSupportedException();
        }
    }

    internal int GetChecksumValue() {
        if (checksum == null) {
            return 0;
        }
        return checksum.GetChecksum();
    }

    [Serialized]
    private protected byte[] BaseStreamBytes {
        get {
            if (BaseStream == null) {
                return null;
            }
            // Copies the whole base stream and then restores its Position, so the base stream must
            // be readable and seekable.
            byte[] data = new byte[BaseStream.Length];
            long position = BaseStream.Position;
            BaseStream.Position = 0L;
            StreamHelpers2.ReadFully(BaseStream, data, 0, (int)BaseStream.Length);
            BaseStream.Position = position;
            return data;
        }
        set {
            if (value != null) {
                // Replaces BaseStream with a new TempFileStream holding the bytes. Its position is
                // left at the end, so later writes append. A null value leaves BaseStream as it
                // was.
                BaseStream = new TempFileStream();
                BaseStream.Write(value, 0, value.Length);
            }
        }
    }

    private Deflater GetDeflater() {
        if (deflater == null) {
            deflater = new Deflater();
            deflater.ReservedCount = 0;
            deflater.Initialize(compressionLevel, noHeader);
        }
        return deflater;
    }

    private byte[] GetOutputBuffer() {
        if (OutputBuffer == null) {
            OutputBuffer = new byte[BufferSize];
        }
        return OutputBuffer;
    }

    public override void Flush() {
        BaseStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count) {
        throw new System.NotSupportedException();
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin) {
        throw new System.NotSupportedException();
    }

    public override void SetLength(long value) {
        BaseStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count) {
        // The checksum covers every byte passed in, and it is updated before the zero-count early
        // return.
        if (checksum != null) {
            checksum.UpdateChecksum(buffer, offset, count);
        }
        if (count == 0) {
            return;
        }
        // The per-thread monitor is checked on each loop pass, so a long write can be interrupted
        // between output chunks.
        SelneNo.Multithreading.IInterruptMonitor monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;
        GetDeflater().InputBuffer = buffer;
        deflater.InputOffset = offset;
        // The deflater reads straight from the caller's buffer, without a copy.
        deflater.InputRemaining = count;

        int result;
        bool done;
        do {
            if (monitor != null && monitor.IsInterrupted) {
                throw new SelneNo.CoreExceptions.OperationInterruptedException(StringTable.GetString(1523010674));
            }
            deflater.OutputBuffer = GetOutputBuffer();
            deflater.OutputOffset = 0;
            deflater.OutputRemaining = OutputBuffer.Length;
            result = deflater.Deflate(false);
            // Only result codes 0 and 1 are accepted; any other code throws CompressorException.
            if (result != 0 && result != 1) {
                throw new SelneNo.CoreExceptions.CompressorException(StringTable.GetString(1522895008));
            }
            BaseStream.Write(OutputBuffer, 0, OutputBuffer.Length - deflater.OutputRemaining);
            // A full output buffer (OutputRemaining 0) means more output may be pending. For
            // example, if deflate fills all 8192 bytes, the loop runs again even when the input is
            // used up.
            done = deflater.InputRemaining == 0 && deflater.OutputRemaining != 0;
        } while (!done);
    }

    protected override void Dispose(bool disposing) {
        if (!disposed) {
            try {
                FinishCompression();
            } finally {
                // GetDeflater never returns null, so this creates a deflater even when nothing was
                // written and always calls Finish.
                if (GetDeflater() != null) {
                    deflater.Finish();
                }
                // Runs even if FinishCompression throws, so the base stream is still released
                // unless leaveOpen is set.
                if (!leaveOpen) {
                    BaseStream.Dispose();
                }
            }
            // If FinishCompression throws, the exception escapes before this line, so a later
            // Dispose runs the whole sequence again.
            disposed = true;
        }
    }

    private void FinishCompression() {
        // When nothing was written the deflater is null, so no output and no trailer are produced.
        if (deflater == null) {
            return;
        }
        int result;
        bool done;
        do {
            deflater.OutputBuffer = GetOutputBuffer();
            deflater.OutputOffset = 0;
            deflater.OutputRemaining = OutputBuffer.Length;
            // Passing true makes the deflater emit its buffered data and end the compressed
            // stream.
            result = deflater.Deflate(true);
            if (result != 1 && result != 0) {
                throw new SelneNo.CoreExceptions.CompressorException(string.Format(StringTable.GetString(1522895001), new object[0]));
            }
            if (OutputBuffer.Length - deflater.OutputRemaining > 0) {
                BaseStream.Write(OutputBuffer, 0, OutputBuffer.Length - deflater.OutputRemaining);
            }
            done = deflater.InputRemaining == 0 && deflater.OutputRemaining != 0;
        } while (!done);
        Flush();
        if (noHeader) {
            // The trailer is the CRC and then the low 32 bits of the byte count, each as 4 bytes
            // in BitConverter order. For example, 4294967301 bytes are stored as 5.
            int crc = checksum.GetChecksum();
            BaseStream.Write(System.BitConverter.GetBytes(crc), 0, 4);
            int byteCount = (int)(checksum.GetByteCount() & 4294967295L);
            BaseStream.Write(System.BitConverter.GetBytes(byteCount), 0, 4);
        }
    }
}
