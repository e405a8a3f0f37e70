using System.IO;

/// <summary>
/// Reads a stream starting from a base position.
/// </summary>
internal sealed class OffsetStreamReader : System.IDisposable
{
    /// <summary>
    /// The stream
    /// </summary>
    private Stream stream;

    /// <summary>
    /// The container
    /// </summary>
    private ByteSourceBase container;

    /// <summary>
    /// The base position
    /// </summary>
    private long basePosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="OffsetStreamReader" /> class.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="basePosition">The base position.</param>
    public OffsetStreamReader(ByteSourceBase container, long basePosition)
    {
        this.stream = container.Bd();
        this.container = container;
        this.basePosition = basePosition;
        // The constructor moves the shared stream to the base position, so offset 0 means the
        // base.
        this.Seek(0);
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>The stream</returns>
    public Stream GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Gets the stream position.
    /// </summary>
    /// <returns>Stream position</returns>
    public long GetPosition()
    {
        return this.stream.Position;
    }

    /// <summary>
    /// Gets the length of stream.
    /// </summary>
    /// <returns>Stream length</returns>
    public long GetLength()
    {
        return this.stream.Length;
    }

    /// <summary>
    /// Determines whether this instance is eof.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this instance is eof; otherwise, <c>false</c>.
    /// </returns>
    public bool IsAtEnd()
    {
        // True once the position reaches the length; a position past the end also counts.
        return this.GetPosition() > (this.GetLength() - 1);
    }

    /// <summary>
    /// Seeks the specified offset.
    /// </summary>
    /// <param name="offset">The offset.</param>
    public void Seek(long offset)
    {
        // Offsets are relative to the base position; a base of 100 and an offset of 8 seek to
        // absolute byte 108.
        this.stream.Seek(offset + this.basePosition, SeekOrigin.Begin);
    }

    /// <summary>
    /// Reads the byte.
    /// </summary>
    /// <returns> Next byte value from stream </returns>
    /// <exception cref="System.IO.EndOfStreamException">Final byte in stream reached</exception>
    public byte ReadUInt8()
    {
        int b = this.stream.ReadByte();
        if (b == -1)
        {
            throw new EndOfStreamException();
        }

        return (byte)b;
    }

    /// <summary>
    /// Reads the big-endian ushort.
    /// </summary>
    /// <returns>The read value.</returns>
    /// <exception cref="System.IO.EndOfStreamException">Fewer than two bytes remain.</exception>
    public ushort ReadUShortBigEndian()
    {
        byte[] b = new byte[2];
        int readed = this.stream.Read(b, 0, 2);
        if (readed == 0 || readed < 2)
        {
            throw new EndOfStreamException();
        }

        // Big-endian: bytes 0x01 and 0x02 give 258.
        return (ushort)((b[0] << 8) + b[1]);
    }

    /// <summary>
    /// Reads the big-endian ushort.
    /// </summary>
    /// <returns>The read value.</returns>
    /// <exception cref="System.IO.EndOfStreamException">Fewer than two bytes remain.</exception>
    public ushort ReadUShortBigEndianChecked()
    {
        byte[] b = new byte[2];
        int readed = this.stream.Read(b, 0, 2);
        if (readed == 0 || readed < 2)
        {
            throw new EndOfStreamException();
        }

        return (ushort)((b[0] << 8) + b[1]);
    }

    /// <summary>
    /// Reads the octet.
    /// </summary>
    /// <returns> Next byte value from stream </returns>
    /// <exception cref="System.IO.EndOfStreamException">Final byte in stream reached</exception>
    public byte ReadUInt8Checked()
    {
        int b = this.stream.ReadByte();
        if (b == -1)
        {
            throw new EndOfStreamException();
        }

        return (byte)b;
    }

    /// <summary>
    /// Reads a big-endian integer of the given byte length.
    /// </summary>
    /// <param name="len">The length.</param>
    /// <returns>The read value.</returns>
    public int ReadBigEndian(int len)
    {
        int result = 0;
        int length = len;
        // Reads len bytes, most significant first; 00 01 00 gives 256.
        while (length-- > 0)
        {
            result <<= 8;

            result |= this.ReadUInt8();
        }

        return result;
    }

    /// <summary>
    /// Reads up to the specified number of bytes.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <returns>The bytes actually read.</returns>
    public byte[] ReadBytes(int length)
    {
        // A short read returns a smaller array rather than throwing.
        byte[] data = new byte[length];
        int readedLength = this.GetStream().Read(data, 0, length);
        if (readedLength != length)
        {
            var temp = new byte[readedLength];
            System.Array.Copy(data, temp, readedLength);
            return temp;
        }

        return data;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    void System.IDisposable.Dispose()
    {
        // The stream is closed only when the container says it is allowed; otherwise it is left
        // open for the container's owner.
        if (this.container.Hb())
        {
            this.stream.Close();
        }
    }
}
