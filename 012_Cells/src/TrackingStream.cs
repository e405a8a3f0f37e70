/// <summary>
/// Wraps a stream and counts the bytes that pass through it in each direction, handing every other
/// stream operation straight to the wrapped stream. GetLogicalPosition works out a position from
/// the starting offset plus the bytes written, without asking the wrapped stream. RewindWritten
/// lowers the written count and passes the same change down through any TrackingStream nested
/// inside.
/// </summary>
internal sealed class TrackingStream : System.IO.Stream {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.IO.Stream baseStream;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long bytesWritten;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long bytesRead;
    /// <summary>
    /// Holds the wrapped stream's position at construction, or 0 if that stream could not report a
    /// position.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long startPosition;
    public TrackingStream(System.IO.Stream stream) {
        baseStream = stream;
        // Streams that cannot seek may throw when Position is read, and the catch keeps
        // construction working for them.
        try {
            startPosition = baseStream.Position;
        } catch {
            startPosition = 0L;
        }
    }
    public System.IO.Stream GetBaseStream() {
        return baseStream;
    }
    public long GetBytesWritten() {
        return bytesWritten;
    }
    public long GetBytesRead() {
        return bytesRead;
    }
    /// <summary>
    /// For example, a written count of 10 rewound by 4 becomes 6. Rewinding by 12 instead leaves -2
    /// in the counter and then throws, and nested streams are not touched in that case.
    /// </summary>
    public void RewindWritten(long count) {
        bytesWritten -= count;
        if (bytesWritten < 0L) {
            throw new System.InvalidOperationException();
        }
        if (baseStream is TrackingStream) {
            ((TrackingStream)baseStream).RewindWritten(count);
        }
    }
    public override int ReadByte() {
        int value = baseStream.ReadByte();
        // A value of -1 means end of stream and is not counted.
        if (value > -1) {
            bytesRead++;
        }
        return value;
    }
    public override int Read(byte[] buffer, int offset, int count) {
        int read = baseStream.Read(buffer, offset, count);
        bytesRead += read;
        return read;
    }
    public override void WriteByte(byte value) {
        baseStream.WriteByte(value);
        bytesWritten++;
    }
    public override void Write(byte[] buffer, int offset, int count) {
        // Zero-length writes return before reaching the wrapped stream.
        if (count == 0) {
            return;
        }
        baseStream.Write(buffer, offset, count);
        bytesWritten += count;
    }
    public override bool CanRead {
        get {
            return baseStream.CanRead;
        }
    }
    public override bool CanSeek {
        get {
            return baseStream.CanSeek;
        }
    }
    public override bool CanWrite {
        get {
            return baseStream.CanWrite;
        }
    }
    public override void Flush() {
        baseStream.Flush();
    }
    public override long Length {
        get {
            return baseStream.Length;
        }
    }
    /// <summary>
    /// For example, a start of 100 with 20 bytes written gives 120. Seeks and reads do not change
    /// this value.
    /// </summary>
    public long GetLogicalPosition() {
        return startPosition + bytesWritten;
    }
    /// <summary>
    /// The getter and setter both go to the wrapped stream, so after a seek this can differ from
    /// GetLogicalPosition.
    /// </summary>
    public override long Position {
        get {
            return baseStream.Position;
        }
        set {
            baseStream.Seek(value, System.IO.SeekOrigin.Begin);
        }
    }
    public override long Seek(long offset, System.IO.SeekOrigin origin) {
        return baseStream.Seek(offset, origin);
    }
    public override void SetLength(long value) {
        baseStream.SetLength(value);
    }
    public override void Close() {
        baseStream.Close();
    }
}
