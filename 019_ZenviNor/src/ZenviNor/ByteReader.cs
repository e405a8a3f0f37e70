/*
 * Reads numbers, arrays and bit fields from a ByteCursor window, advancing a byte position that
 * each Read checks against the window length first. Every failed read returns false, zeroes any
 * out value and leaves the position unchanged. BeginBits hands the rest of the window to a
 * BitReader, optionally after reading a length prefix whose form depends on the base offset; the
 * byte position stays put while bits are read, and AlignToByte later moves it past the consumed
 * bits. Clone and Slice create further readers over the same cursor and carry the base offset
 * along.
 */
using System;
using System.Text;

#nullable disable
namespace ZenviNor;

internal sealed class ByteReader
{
  /// <summary>
  /// Set by BeginBits and cleared by AlignToByte; TryReadBits refuses to read while it is false.
  /// </summary>
  private bool bitMode;
  private int position;
  private int length;
  private ByteCursor data;
  private int baseOffset;
  private readonly BitReader bitReader = new BitReader();
  /// <summary>
  /// Scratch space for Read(out float) and Read(float[]); the array version replaces it with a
  /// larger one when needed, so its length can exceed 8.
  /// </summary>
  private byte[] buffer = new byte[8];

  public ByteReader(byte[] data) => this.Initialize(new ByteCursor(data), data.Length);

  private ByteReader(ByteCursor data, int dataLength) => this.Initialize(data, dataLength);

  public ByteReader()
  {
  }

  public int GetBaseOffset() => this.baseOffset;

  public void SetBaseOffset(int value) => this.baseOffset = value;

  public bool IsInBitMode() => this.bitMode;

  /// <summary>
  /// Takes over position, length, cursor, base offset and bit state of the other reader but keeps
  /// this reader's own scratch buffer.
  /// </summary>
  public void CopyFrom(ByteReader stream)
  {
    this.bitReader.CopyFrom(stream.bitReader);
    this.bitMode = stream.bitMode;
    this.position = stream.position;
    this.length = stream.length;
    this.data = stream.data;
    this.SetBaseOffset(stream.GetBaseOffset());
  }

  public ByteReader Clone()
  {
    ByteReader reader = new ByteReader();
    reader.CopyFrom(this);
    return reader;
  }

  private void Initialize(ByteCursor data, int dataLength)
  {
    this.position = 0;
    this.bitMode = false;
    this.data = data;
    this.length = dataLength;
  }

  public int Remaining() => this.length - this.position;

  /// <summary>
  /// The new reader starts length bytes past the current position and runs to the end of this
  /// window, so it covers what is left after skipping length bytes; this reader's position does not
  /// move. Example: window 100, position 10, Slice(20) gives a reader at cursor offset 30 with 70
  /// bytes.
  /// </summary>
  public ByteReader Slice(int length)
  {
    int dataLength = this.length - this.position - length;
    return new ByteReader(this.data + (this.position + length), dataLength)
    {
      baseOffset = this.baseOffset
    };
  }

  public int Position() => this.position;

  public int Length() => this.length;

  public ByteCursor GetBuffer() => this.data;

  /// <summary>
  /// No bounds check: skipping past the end makes Remaining negative and every later read fail.
  /// </summary>
  public void Skip(int v) => this.position += v;

  /// <summary>
  /// With decode set, a length prefix is read first, as a plain 8-byte value when the base offset
  /// is below 22 and as a compressed unsigned integer otherwise; if that read fails, bit mode is
  /// not entered. The bit reader then starts at the byte after the prefix and spans the rest of the
  /// window.
  /// </summary>
  public bool BeginBits(bool decode, out long decodedLength)
  {
    decodedLength = 0L;
    if (decode)
    {
      if (this.GetBaseOffset() < 22)
      {
        if (!this.Read(out decodedLength))
          return false;
      }
      else
      {
        ulong value;
        if (!U3dIntegerDecoder.ReadCompressedUInt(out value, this))
          return false;
        decodedLength = (long) value;
      }
    }
    this.bitMode = true;
    this.bitReader.Initialize(this.data + this.position, this.length - this.position);
    return true;
  }

  public void AlignToByte()
  {
    this.bitMode = false;
    // Rounds the consumed bits up to whole bytes, e.g. 13 bits read gives (13 + 7) / 8 = 2 bytes.
    this.position += (this.bitReader.GetBitOffset() + 7) / 8;
  }

  public bool Read(byte[] bytes, int count) => this.Read(bytes, 0, count);

  public bool Read(uint[] items)
  {
    // The whole array is checked before anything is read, so a short window reads no element;
    // values are taken straight from the cursor's backing array at its offset plus the position.
    if (!this.HasBytes(items.Length * 4))
      return false;
    int num1 = this.data.GetOffset() + this.position;
    byte[] buffer = this.data.GetData();
    for (int index = 0; index < items.Length; ++index)
    {
      items[index] = ByteConverter2.ToUInt32(buffer, num1);
      num1 += 4;
      this.position += 4;
    }
    return true;
  }

  public bool Read(float[] items)
  {
    int length = items.Length * 4;
    // Grows the scratch buffer when the request reaches its size; a request of exactly 8 bytes
    // also replaces it.
    if (length >= this.buffer.Length)
      this.buffer = new byte[length];
    if (!this.Read(this.buffer, length))
      return false;
    ByteConverter2.ToSingles(this.buffer, items);
    return true;
  }

  public bool Read(byte[] item) => this.Read(item, 0, item.Length);

  public bool Read(byte[] destination, int destoffset, int count)
  {
    if (!this.HasBytes(count))
      return false;
    this.data.CopyTo(this.position, destination, destoffset, count);
    this.position += count;
    return true;
  }

  public bool Read(out float value)
  {
    if (!this.Read(this.buffer, 4))
    {
      value = 0.0f;
      return false;
    }
    // Decoded with BitConverter in the platform's byte order.
    value = BitConverter.ToSingle(this.buffer, 0);
    return true;
  }

  public bool Read(out sbyte value)
  {
    byte num;
    if (this.Read(out num))
    {
      value = (sbyte) num;
      return true;
    }
    value = (sbyte) 0;
    return false;
  }

  public bool Read(out byte value)
  {
    if (!this.HasBytes(1))
    {
      value = (byte) 0;
      return false;
    }
    value = this.data[this.position];
    ++this.position;
    return true;
  }

  public bool Read(out ushort item)
  {
    if (!this.HasBytes(2))
    {
      item = (ushort) 0;
      return false;
    }
    item = this.data.ReadUInt16(this.position);
    this.position += 2;
    return true;
  }

  public bool Read(out long item)
  {
    if (!this.HasBytes(8))
    {
      item = 0L;
      return false;
    }
    item = (long) this.data.ReadUInt64(this.position);
    this.position += 8;
    return true;
  }

  public bool Read(out uint item)
  {
    int num;
    // Shares the 4-byte decoding of Read(out int), so both give the same bit pattern.
    bool flag = this.Read(out num);
    item = (uint) num;
    return flag;
  }

  public bool Read(out int item)
  {
    if (!this.HasBytes(4))
    {
      item = 0;
      return false;
    }
    item = (int) this.data.ReadUInt32Swapped(this.position);
    this.position += 4;
    return true;
  }

  /// <summary>
  /// Compares against this reader's window length, not the size of the underlying data.
  /// </summary>
  private bool HasBytes(int bytesRequested) => this.length >= this.position + bytesRequested;

  /// <summary>
  /// Unlike the reads, this checks the end of the underlying cursor rather than the window length,
  /// and it does not advance the position.
  /// </summary>
  public bool TryPeekBytes(byte[] buffer, int count)
  {
    if (this.data.IsOutOfRange(this.position + count))
      return false;
    this.data.CopyTo(this.position, buffer, 0, count);
    return true;
  }

  public bool TryReadBits(int length, out uint value)
  {
    if (!this.bitMode)
    {
      value = 0U;
      return false;
    }
    value = this.bitReader.ReadBits(length);
    return true;
  }

  /// <summary>
  /// Debug text: the absolute start offset, up to 16 bytes from the position, a count of any
  /// further bytes, then the position.
  /// </summary>
  public override string ToString()
  {
    int num = Math.Min(16, this.Remaining());
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.AppendFormat(ResourceStrings2.GetString(-923581393), (object) (this.position + this.data.GetOffset()));
    int num1 = 0;
    int index = this.position;
    while (num1 < num)
    {
      stringBuilder.AppendFormat(ResourceStrings2.GetString(-923581377), (object) this.data[index]);
      ++num1;
      ++index;
    }
    int num2 = this.Remaining() - num;
    if (num2 > 0)
      stringBuilder.AppendFormat(ResourceStrings2.GetString(-923581439), (object) num2);
    stringBuilder.AppendFormat(ResourceStrings2.GetString(-923580953), (object) this.position);
    return stringBuilder.ToString();
  }
}
