/// <summary>
/// Exposes a zlib-flavored CodecStream as a System.IO.Stream. The constructor builds the inner
/// codec stream over the caller's stream, and Read, Write, WriteBuffer and Flush forward to it
/// after checking the disposed flag. Seeking, Length and setting Position are unsupported. Reading
/// Position reports the codec's byte totals, depending on whether the inner stream is writing or
/// reading. Close and Dispose both go through DisposeCore, which closes the inner stream once. The
/// static helpers compress or uncompress whole strings and buffers in one call through CodecStream.
/// </summary>
internal sealed class ManagedStreamAdapter : System.IO.Stream, System.IDisposable {
    /// <summary>
    /// Once this is true, most members throw ObjectDisposedException. Position, GetFlushMode,
    /// ReadByteValue and the total getters do not check it.
    /// </summary>
    private bool disposed;
    private CodecStream inner;
    /// <summary>
    /// The mode, level, leaveOpen and owner arguments go unchanged to CodecStream, with the Zlib
    /// flavor fixed here.
    /// </summary>
    internal ManagedStreamAdapter(System.IO.Stream stream, CompressionMode4 mode, CompressionLevel level, bool leaveOpen, DecompressionOwner owner) {
        SetInner(new CodecStream(stream, mode, level, CodecFlavor.Zlib, leaveOpen, owner));
    }
    public override bool CanRead {
        get {
            if (disposed) {
                throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
            }
            return GetInner().GetBaseStream().CanRead;
        }
    }
    public override bool CanSeek {
        get {
            return false;
        }
    }
    public override bool CanWrite {
        get {
            if (disposed) {
                throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
            }
            return GetInner().GetBaseStream().CanWrite;
        }
    }
    public override long Length {
        get {
            throw new System.NotSupportedException();
        }
    }
    public override long Position {
        get {
            // In writer mode Position is the codec's total output byte count, and in reader mode
            // its total input byte count. Any other mode yields 0.
            if (GetInner().GetStreamMode() == StreamMode.Writer) {
                return GetInner().GetCodec().GetTotalBytesOut();
            }
            if (GetInner().GetStreamMode() == StreamMode.Reader) {
                return GetInner().GetCodec().GetTotalBytesIn();
            }
            return 0L;
        }
        set {
            throw new System.NotSupportedException();
        }
    }
    internal CodecStream GetInner() {
        return inner;
    }
    private void SetInner(CodecStream value) {
        inner = value;
    }
    internal FlushMode GetFlushMode() {
        return GetInner().GetFlushMode();
    }
    internal void SetFlushMode(FlushMode mode) {
        if (disposed) {
            throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383296));
        }
        GetInner().SetFlushMode(mode);
    }
    internal int ReadByteValue() {
        // Returns the inner stream's current buffer size, without a disposed check.
        return GetInner().GetBufferSize();
    }
    /// <summary>
    /// Sets the inner buffer size, but only before the inner stream has a working buffer. The size
    /// must be at least 128: a size of 127 throws CodecException and 128 is accepted.
    /// </summary>
    internal void WriteByteValue(int size) {
        if (disposed) {
            throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }
        // Resizing is refused once the inner stream's working buffer is non-null.
        if (GetInner().GetWorkingBuffer() != null) {
            throw new CodecException(ResourceStrings2.GetString(-923383268));
        }
        if (size < 128) {
            throw new CodecException(string.Format(ResourceStrings2.GetString(-923382845), size));
        }
        GetInner().SetBufferSize(size);
    }
    internal long GetTotalIn() {
        return GetInner().GetCodec().GetTotalBytesIn();
    }
    internal long GetTotalOut() {
        return GetInner().GetCodec().GetTotalBytesOut();
    }
    /// <summary>
    /// Each of these one-shot helpers delegates to a CodecStream static method, passing
    /// typeof(EncodingStream) as the type argument. No adapter instance is created or used.
    /// </summary>
    public static byte[] ToBytes(string text) {
        return CodecStream.CompressString(text, typeof(EncodingStream));
    }
    public static string ToText(byte[] data) {
        return CodecStream.UncompressString(data, typeof(EncodingStream));
    }
    public static byte[] Unpack(byte[] data) {
        return CodecStream.UncompressBuffer(data, typeof(EncodingStream));
    }
    public static byte[] Pack(byte[] data) {
        return CodecStream.CompressBuffer(data, typeof(EncodingStream));
    }
    /// <summary>
    /// Close and Dispose both call DisposeCore(true) and suppress finalization. Whichever runs
    /// second finds the flag already set and does nothing more.
    /// </summary>
    public override void Close() {
        DisposeCore(true);
        System.GC.SuppressFinalize(this);
    }
    public override void Flush() {
        if (disposed) {
            throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }
        GetInner().Flush();
    }
    public override int Read(byte[] buffer, int offset, int count) {
        if (disposed) {
            throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }
        return GetInner().Read(buffer, offset, count);
    }
    public override long Seek(long offset, System.IO.SeekOrigin origin) {
        throw new System.NotSupportedException();
    }
    public override void SetLength(long value) {
        throw new System.NotSupportedException();
    }
    public override void Write(byte[] buffer, int offset, int count) {
        if (disposed) {
            throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }
        GetInner().Write(buffer, offset, count);
    }
    public void WriteBuffer(ByteBuffer10 buffer, int offset, int count) {
        if (disposed) {
            throw new System.ObjectDisposedException(ResourceStrings2.GetString(-923383247));
        }
        GetInner().WriteBuffer(buffer, offset, count);
    }
    public void Dispose() {
        DisposeCore(true);
        System.GC.SuppressFinalize(this);
    }
    /// <summary>
    /// The body runs once. The inner stream is closed only when disposing is true and the inner
    /// stream exists, and the flag is set in either case so later calls skip.
    /// </summary>
    protected void DisposeCore(bool disposing) {
        if (!disposed) {
            if (disposing && GetInner() != null) {
                GetInner().Close();
            }
            disposed = true;
        }
    }
}
