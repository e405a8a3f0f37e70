/*
 * Reads big-endian integers from a byte array through a cursor that each read moves forward by the
 * value's size. Wider reads are built from narrower ones, so ReadInt64 reads two 32-bit halves,
 * high half first.
 */
#nullable disable
#pragma warning disable
using System;

#nullable disable
internal sealed class BigEndianReader2
{
  private int position;
  private byte[] buffer;

  public BigEndianReader2(byte[] buffer) => this.buffer = buffer;

  public int GetPosition() => this.position;

  /// <summary>
  /// Accepts 0 through buffer.Length inclusive, so the cursor may rest just past the last byte,
  /// where any further read goes out of range.
  /// </summary>
  public void SetPosition(int value)
  {
    if (value < 0)
      throw new ArgumentException(ResourceStrings2.GetString(-923721042));
    if (value > this.buffer.Length)
      throw new ArgumentException(ResourceStrings2.GetString(-923721066));
    this.position = value;
  }

  public int GetLength() => this.buffer.Length;

  public long ReadInt64()
  {
    ulong num3 = (ulong) this.ReadUInt32() << 32;
    ulong num5 = num3 | (ulong) this.ReadUInt32();
    return (long) num5;
  }

  public uint ReadUInt32()
  {
    int num3 = (int) this.ReadUInt16() << 16;
    int num5 = num3 | (int) this.ReadUInt16();
    return (uint) num5;
  }

  public int ReadInt32()
  {
    // The most significant byte comes first: bytes 00 00 01 02 give 258.
    int num = ((int) this.buffer[this.position] << 24) + ((int) this.buffer[this.position + 1] << 16) + ((int) this.buffer[this.position + 2] << 8) + (int) this.buffer[this.position + 3];
    this.position += 4;
    return num;
  }

  public ushort ReadUInt16()
  {
    ushort num = (ushort) ((int) this.buffer[this.position] << 8 | (int) this.buffer[this.position + 1]);
    this.position += 2;
    return num;
  }

  public short ReadInt16()
  {
    // The cast to short reads the top bit as the sign: bytes FF FE give -2 here, but 65534 from
    // ReadUInt16.
    short num = (short) ((int) this.buffer[this.position] << 8 | (int) this.buffer[this.position + 1]);
    this.position += 2;
    return num;
  }

  public byte ReadByte()
  {
    byte num = this.buffer[this.position];
    this.position += 1;
    return num;
  }
}
