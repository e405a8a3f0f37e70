/*
 * Reads a Stream on demand into a growing in-memory byte array, and decodes big-endian integers
 * and floating-point values from it at a movable position. Each read first tries the bytes already
 * buffered. If too few remain, FillBuffer pulls everything the stream reports as left, growing the
 * array through GrowBuffer up to the size limit. When a Read returns no bytes, the end is marked
 * and the stream is disposed. WriteByte, WriteInt, WriteLong, WriteFloat, WriteDouble, Seek and
 * Skip all throw IOException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class BufferedStreamReader : IStreamAccessor, IStreamInfo, IStreamWriter
{
  /// <summary>
  /// Owned by this reader: it is disposed and set to null once the end is reached or Reset runs.
  /// </summary>
  private Stream _stream;
  /// <summary>
  /// Holds one more than the requested limit (unless that is int.MaxValue), so a stream of exactly
  /// the limit still has room for the one-byte end probe in FillBuffer.
  /// </summary>
  private int _maxSize;
  private int _growStep;
  private byte[] _buffer;
  /// <summary>
  /// Number of valid bytes in _buffer; the array itself may be larger.
  /// </summary>
  private int _length;
  /// <summary>
  /// Absolute read offset. Before the end is known it may point past _length, and reads then fill
  /// from the stream until it is covered.
  /// </summary>
  private int _position;
  /// <summary>
  /// True once a Read returned zero bytes; _length is then the full stream length.
  /// </summary>
  private bool _endReached;

  public BufferedStreamReader(Stream stream, int initialSize, int growStep, int maxSize)
  {
    if (initialSize < 0 || growStep <= 0 || maxSize <= 0 || stream == null)
      throw new ArgumentException();
    this._stream = stream;
    int num;
    // The extra byte lets the end probe fit without growing. With the default 262144 and a stream
    // of exactly 262144 bytes, the first fill leaves _length at 262144, and the one-byte probe
    // still fits in the 262145-byte array.
    if (initialSize < int.MaxValue)
    {
      num = initialSize + 1;
      initialSize = num;
    }
    this._buffer = new byte[initialSize];
    this._growStep = growStep;
    int num1;
    if (maxSize < int.MaxValue)
    {
      num = maxSize + 1;
      num1 = num;
    }
    else
      num1 = maxSize;
    this._maxSize = num1;
    this._position = 0;
    this._length = 0;
    this._endReached = false;
  }

  /// <summary>
  /// Uses a 262144-byte initial buffer and growth step, and int.MaxValue as the limit.
  /// </summary>
  public BufferedStreamReader(Stream stream)
    : this(stream, 262144, 262144, int.MaxValue)
  {
  }

  [SpecialName]
  public int GetValue() => this._position;

  [SpecialName]
  public int GetPosition() => 0;

  private void GrowBuffer()
  {
    // Grows by _growStep, or by whatever room is left below _maxSize, and throws IOException once
    // no room remains. Only the first _length bytes are copied, since the rest is not filled yet.
    int count = this._growStep;
    if (this._buffer.Length + count > this._maxSize)
      count = this._maxSize - this._buffer.Length;
    if (count <= 0)
      throw new IOException(StringTable.cgza(1247523142) + this._maxSize.ToString() + StringTable.cgza(1247083896));
    byte[] destinationArray;
    try
    {
      destinationArray = new byte[this._buffer.Length + count];
    }
    catch (OutOfMemoryException ex)
    {
      throw new IOException(StringTable.cgza(1247523099), (Exception) ex);
    }
    Array.Copy((Array) this._buffer, 0, (Array) destinationArray, 0, this._length);
    this._buffer = destinationArray;
  }

  private void FillBuffer()
  {
    if (this._endReached)
      throw new ArgumentException(StringTable.cgza(1247523059));
    // Requests everything the stream reports as remaining, so the stream must support Length and
    // Position.
    int num1 = (int) (this._stream.Length - this._stream.Position);
    // With nothing left, one byte is still requested so that Read returning zero can mark the end;
    // without this, a fully read stream would never set _endReached.
    while (num1 == 0)
      num1 = 1;
    while (this._length + num1 > this._buffer.Length)
      this.GrowBuffer();
    int num2;
    // Read may return fewer bytes than asked, so reading repeats until the request is met or Read
    // returns zero.
    do
    {
      num2 = this._stream.Read(this._buffer, this._length, num1);
      if (num2 > 0)
      {
        this._length += num2;
        num1 -= num2;
      }
    }
    while (num1 > 0 && num2 > 0);
    // A fill that got every requested byte leaves the end unknown. For a 10-byte stream, the first
    // fill reads 10 and returns; the second asks for 1, gets 0 and marks the end.
    if (num2 > 0)
      return;
    this._endReached = true;
    this._stream.Dispose();
    this._stream = (Stream) null;
  }

  public void Reset()
  {
    // Releases the buffer and, if the end was not reached, disposes the stream; no read should
    // follow.
    this._buffer = (byte[]) null;
    if (this._endReached)
      return;
    this._stream.Dispose();
    this._stream = (Stream) null;
  }

  public void SetValue(int position)
  {
    // Out-of-range positions are rejected only after the end is known; before that they are
    // accepted and checked on the next read.
    if (this._endReached && position > this._length)
      throw new EndOfStreamException();
    this._position = position;
  }

  public int GetCount()
  {
    // Reads the whole stream to report its total length.
    while (!this._endReached)
      this.FillBuffer();
    return this._length;
  }

  public byte GetFlagsByte() => this.GetByte();

  public byte GetByte()
  {
    if (this._position < this._length)
      return this._buffer[this._position++];
    for (; !this._endReached && this._position >= this._length; this.FillBuffer())
      ;
    // A position exactly at the end gives EndOfStreamException. A position beyond it gives
    // IOException; that can happen via SetValue or SetPosition before the end was known.
    if (this._position == this._length)
      throw new EndOfStreamException();
    if (this._position > this._length)
      throw new IOException(StringTable.cgza(1247523033));
    return this._buffer[this._position++];
  }

  /// <summary>
  /// Despite the name, copies count bytes from the current position into destination at offset,
  /// filling from the stream first when fewer are buffered.
  /// </summary>
  public void WriteBytes(byte[] destination, int offset, int count)
  {
    if (this._position + count <= this._length)
    {
      Array.Copy((Array) this._buffer, this._position, (Array) destination, offset, count);
      this._position += count;
    }
    else
    {
      for (; !this._endReached && this._position + count > this._length; this.FillBuffer())
        ;
      if (this._position + count > this._length)
        throw new EndOfStreamException();
      Array.Copy((Array) this._buffer, this._position, (Array) destination, offset, count);
      this._position += count;
    }
  }

  public byte GetKindByte()
  {
    // Same result as GetByte, with the buffered case handled inline.
    return this._position < this._length ? this._buffer[this._position++] : this.GetByte();
  }

  public short GetShortValue()
  {
    // Big-endian 16-bit: 0x12, 0x34 gives 0x1234. C# evaluates the left GetByte in the fallback
    // first, so the first byte stays high. Values above 0x7FFF wrap to a negative short.
    return this._position + 1 < this._length ? (short) ((int) this._buffer[this._position++] << 8 | (int) byte.MaxValue & (int) this._buffer[this._position++]) : (short) ((int) this.GetByte() << 8 | (int) this.GetByte());
  }

  public int GetIntValue()
  {
    // Two bytes big-endian as an unsigned value in an int, from 0 to 65535: 0xFF, 0xFE gives
    // 65534.
    return this._position + 1 < this._length ? (int) this._buffer[this._position++] << 8 | (int) byte.MaxValue & (int) this._buffer[this._position++] : (int) this.GetByte() << 8 | (int) this.GetByte();
  }

  public int GetSecondIntValue()
  {
    // Four bytes big-endian as a signed int; four 0xFF bytes give -1.
    return this._position + 3 < this._length ? (int) this._buffer[this._position++] << 24 | ((int) byte.MaxValue & (int) this._buffer[this._position++]) << 16 | ((int) byte.MaxValue & (int) this._buffer[this._position++]) << 8 | (int) byte.MaxValue & (int) this._buffer[this._position++] : (int) this.GetByte() << 24 | (int) this.GetByte() << 16 | (int) this.GetByte() << 8 | (int) this.GetByte();
  }

  public long GetLongValue()
  {
    // The same four bytes masked to 32 unsigned bits, so four 0xFF bytes give 4294967295 rather
    // than -1.
    return this._position + 3 < this._length ? 4294967295L & (long) ((int) this._buffer[this._position++] << 24 | ((int) byte.MaxValue & (int) this._buffer[this._position++]) << 16 | ((int) byte.MaxValue & (int) this._buffer[this._position++]) << 8 | (int) byte.MaxValue & (int) this._buffer[this._position++]) : 4294967295L & (long) ((int) this.GetByte() << 24 | (int) this.GetByte() << 16 | (int) this.GetByte() << 8 | (int) this.GetByte());
  }

  public long GetSecondLongValue()
  {
    return this._position + 7 < this._length ? (long) ((ulong) this._buffer[this._position++] << 56 | (ulong) this._buffer[this._position++] << 48 | (ulong) this._buffer[this._position++] << 40 | (ulong) this._buffer[this._position++] << 32 | (ulong) this._buffer[this._position++] << 24 | (ulong) this._buffer[this._position++] << 16 | (ulong) this._buffer[this._position++] << 8 | (ulong) this._buffer[this._position++]) : (long) this.GetByte() << 56 | (long) this.GetByte() << 48 | (long) this.GetByte() << 40 | (long) this.GetByte() << 32 | (long) this.GetByte() << 24 | (long) this.GetByte() << 16 | (long) this.GetByte() << 8 | (long) this.GetByte();
  }

  public float GetFloatValue()
  {
    int num = this._position + 3 < this._length ? (int) this._buffer[this._position++] << 24 | ((int) byte.MaxValue & (int) this._buffer[this._position++]) << 16 | ((int) byte.MaxValue & (int) this._buffer[this._position++]) << 8 | (int) byte.MaxValue & (int) this._buffer[this._position++] : (int) this.GetByte() << 24 | (int) this.GetByte() << 16 | (int) this.GetByte() << 8 | (int) this.GetByte();
    // The bits are reinterpreted, not converted. GetBytes and ToSingle use the same machine byte
    // order, so 0x3F800000 gives 1.0f.
    return BitConverter.ToSingle(BitConverter.GetBytes(num), 0);
  }

  public double GetDoubleValue()
  {
    long num = this._position + 7 < this._length ? (long) ((ulong) this._buffer[this._position++] << 56 | (ulong) this._buffer[this._position++] << 48 | (ulong) this._buffer[this._position++] << 40 | (ulong) this._buffer[this._position++] << 32 | (ulong) this._buffer[this._position++] << 24 | (ulong) this._buffer[this._position++] << 16 | (ulong) this._buffer[this._position++] << 8 | (ulong) this._buffer[this._position++]) : (long) this.GetByte() << 56 | (long) this.GetByte() << 48 | (long) this.GetByte() << 40 | (long) this.GetByte() << 32 | (long) this.GetByte() << 24 | (long) this.GetByte() << 16 | (long) this.GetByte() << 8 | (long) this.GetByte();
    // Same reinterpretation for 64 bits; 0x3FF0000000000000 gives 1.0.
    return BitConverter.ToDouble(BitConverter.GetBytes(num), 0);
  }

  public int SetPosition(int count)
  {
    // Moves forward by count and returns count; overshooting is rejected only once the end is
    // known.
    if (this._endReached && this._position + count > this._length)
      throw new EndOfStreamException();
    this._position += count;
    return count;
  }

  public void Flush()
  {
  }

  /// <summary>
  /// This and the other write, Seek and Skip members throw the same IOException.
  /// </summary>
  public void WriteByte(byte value) => throw new IOException(StringTable.cgza(1247381312));

  public void WriteInt(int value) => throw new IOException(StringTable.cgza(1247381312));

  public void Seek(int offset) => throw new IOException(StringTable.cgza(1247381312));

  public void Skip(int count) => throw new IOException(StringTable.cgza(1247381312));

  public void WriteLong(long value) => throw new IOException(StringTable.cgza(1247381312));

  public void WriteFloat(float value) => throw new IOException(StringTable.cgza(1247381312));

  public void WriteDouble(double value) => throw new IOException(StringTable.cgza(1247381312));
}
