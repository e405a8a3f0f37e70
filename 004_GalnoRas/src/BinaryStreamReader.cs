using System;
using System.IO;
using System.Text;

/// <summary>
/// A convenience reader and writer over a stream.
/// </summary>
internal sealed partial class BinaryStreamReader
{
    private readonly Stream stream;
    /// <summary>
    /// ReadUInt64 casts the codec's signed result, so values above long.MaxValue keep their bits.
    /// ApplyFileTime divides that value by 10,000,000, so 25,000,000 adds 2.5 seconds.
    /// </summary>
    private readonly BinaryCodec codec = new BinaryCodec(Encoding.Default, false);

    /// <summary>
    /// The Guid constructor copies these bytes, so reusing the buffer never alters guids already
    /// returned.
    /// </summary>
    private readonly byte[] guidBuffer = new byte[16]; //a preset length of a guid (in bytes) that helps him not to generate garbage
    private readonly Encoding unicodeEncoding = Encoding.Unicode;

    /// <summary>
    /// All reads and writes start at the stream's current position. SetPosition, SeekRelative,
    /// GetLength and HasMoreData need a seekable stream. At end of stream ReadByte turns -1 into
    /// 255, so check HasMoreData first. ReadBytes casts its count to int, so counts must stay
    /// within int.MaxValue.
    /// </summary>
    public BinaryStreamReader(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Gets the position within the stream.
    /// </summary>
    public long GetPosition() { return stream.Position; }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    public long GetLength() { return stream.Length; }

    /// <summary>
    /// Sets the position within the stream.
    /// </summary>
    /// <param name="position">The new position within the stream.</param>
    public void SetPosition(long position) { long newPosition = stream.Seek(position, SeekOrigin.Begin); }

    /// <summary>
    /// Returns true while there is data left to read.
    /// </summary>
    public bool HasMoreData() { return stream.Position < stream.Length; }

    /// <summary>
    /// Reads the next byte from the current stream and advances the current position
    /// within the stream by one byte.
    /// </summary>
    /// <returns>A byte read from the stream.</returns>
    public byte ReadByte() { return (byte)stream.ReadByte(); }

    /// <summary>
    /// Reads a 2-byte length and then a string of that many bytes.
    /// </summary>
    /// <returns>A string read from the stream.</returns>
    public string ReadShortString() { ushort wideStringLength = ReadUInt16(); return ReadString((uint)wideStringLength); }

    /// <summary>
    /// Reads a 2-byte length (in wide chars) and then a string of twice that many bytes.
    /// </summary>
    /// <returns>A string read from the stream.</returns>
    public string ReadUnicodeString() { ushort wideStringLength = ReadUInt16(); return ReadString(((uint)wideStringLength) * sizeof(char)); }

    /// <summary>
    /// Reads a 2-byte unsigned integer from the current stream using little-endian
    /// encoding and advances the position of the stream by two bytes.
    /// </summary>
    /// <returns>A 2-byte unsigned integer read from this stream.</returns>
    public ushort ReadUInt16() { return codec.ReadUInt16(this.stream, 2); }

    /// <summary>
    /// Reads a 4-byte unsigned integer from the current stream and advances
    /// the position of the stream by four bytes.
    /// </summary>
    /// <returns> A 4-byte unsigned integer read from this stream.</returns>
    public uint ReadUInt32() { return codec.ReadUInt32(this.stream, sizeof(uint)); }

    /// <summary>
    /// Reads an 8-byte unsigned integer from the current stream and advances
    /// the position of the stream by eight bytes.
    /// </summary>
    /// <returns> An 8-byte unsigned integer read from this stream.</returns>
    public ulong ReadUInt64() { return (ulong)codec.ReadInt64(this.stream, sizeof(ulong)); }

    /// <summary>
    /// Reads a 16-byte guid from the current stream and advances
    /// the position of the stream by sixteen bytes.
    /// </summary>
    /// <returns>A guid read from this stream.</returns>
    public Guid ReadGuid() { int read = 0; while (read < 16) { int n = this.stream.Read(guidBuffer, read, 16 - read); if (n <= 0) throw new EndOfStreamException(); read += n; } return new Guid(guidBuffer); }

    /// <summary>
    /// Reads the specified number of bytes from the stream.
    /// </summary>
    /// <param name="count">The number of bytes to be read.</param>
    /// <returns>An array containing the bytes requested from the stream.</returns>
    public byte[] ReadBytes(ulong count) { return codec.ReadBytes(this.stream, (int)count); }

    /// <summary>
    /// Sets the position within the current stream by a specified offset from
    /// the current position.
    /// </summary>
    /// <param name="offset">A byte offset relative to the current position in the stream.</param>
    public void SeekRelative(long offset) { long newOffset = stream.Seek(offset, SeekOrigin.Current); }

    /// <summary>
    /// Converts unsigned long integer, that represents file date and time, to System.DateTime.
    /// </summary>
    /// <param name="date">Base System.DateTime date.</param>
    /// <returns>System.DateTime with filled date.</returns>
    public DateTime ApplyFileTime(DateTime date) { var secondsCount = ReadUInt64(); double daysCount = secondsCount / 10000000.0; return date.AddSeconds(daysCount); }

    /// <summary>
    /// Writes an 8-byte unsigned integer to the current stream and advances
    /// the stream position by eight bytes.
    /// </summary>
    /// <param name="value">The unsigned integer to be written.</param>
    public void WriteUInt64(ulong value) { codec.WriteInt64(this.stream, (long)value); }

    /// <summary>
    /// ToByteArray uses the same byte order the Guid(byte[]) constructor in ReadGuid reads, so a
    /// written guid reads back unchanged.
    /// </summary>
    public void WriteGuid(Guid guid) { byte[] data = guid.ToByteArray(); codec.WriteBytes(this.stream, data); }

    /// <summary>
    /// Writes no length prefix; a reader must know the count to pass to ReadBytes.
    /// </summary>
    public void WriteBytes(byte[] data) { codec.WriteBytes(this.stream, data); }
}
