/// <summary>
/// Wraps another stream as a read-only stream. Reads, seeks, position, length and the
/// CanRead/CanSeek flags all pass straight to the stream given to the constructor, while writing
/// and resizing throw NotSupportedException. Subclasses build their format-specific header, count,
/// size, text and byte readers on top of this passthrough.
/// </summary>
internal abstract class BinaryReaderBase : System.IO.Stream {
    private readonly System.IO.Stream innerStream;

    public abstract bool CheckHeader();

    public abstract int ReadCount();

    public abstract int ReadSize();

    public abstract int ReadBuffer(byte[] buffer, int count);

    public abstract string ReadText(int length);

    public abstract byte[] ReadBytes(int count);

    protected BinaryReaderBase(System.IO.Stream a) {
        innerStream = a;
    }

    public global::System.IO.Stream GetInnerStream() {
        return innerStream;
    }

    public override bool CanRead {
        get {
            return this.GetInnerStream().CanRead;
        }
    }

    public override bool CanSeek {
        get {
            return this.GetInnerStream().CanSeek;
        }
    }

    public override bool CanWrite {
        get {
            return false;
        }
    }

    public override long Length {
        get {
            return this.GetInnerStream().Length;
        }
    }

    public override long Position {
        get {
            return this.GetInnerStream().Position;
        }
        // Assigning Position is done as an absolute seek from the start of the wrapped stream.
        set {
            this.GetInnerStream().Seek(value, System.IO.SeekOrigin.Begin);
        }
    }

    public override int ReadByte() {
        return this.GetInnerStream().ReadByte();
    }

    /// <summary>
    /// Allocates exactly a bytes and fills them with one Read call. The number of bytes actually
    /// read is not returned, so on a short read the tail of the array stays zero.
    /// </summary>
    public byte[] ReadExact(int a) {
        var array = new byte[a];
        this.Read(array, 0, a);
        return array;
    }

    /// <summary>
    /// Nothing is ever written or buffered here, so there is nothing to flush.
    /// </summary>
    public override void Flush() {
    }

    public override int Read(byte[] a, int b, int c) {
        return this.GetInnerStream().Read(a, b, c);
    }

    public override long Seek(long a, System.IO.SeekOrigin b) {
        return this.GetInnerStream().Seek(a, b);
    }

    public override void SetLength(long a) {
        throw new System.NotSupportedException();
    }

    public override void Write(byte[] a, int b, int c) {
        throw new System.NotSupportedException();
    }
}
