/*
 * Writes numbers, characters, dates and raw bytes into a fixed byte array, with multi-byte numbers
 * in big-endian order, and keeps a cursor that ends just past each write. Every write first asks
 * Reserve for its start index. An explicit offset is checked against the array's length and used
 * as given, while a null offset uses the cursor. The array never grows, so a write that would run
 * past its end throws before any of its bytes are stored. WriteValue picks the typed writer from
 * an element code, and the signed, fixed-point and character writers funnel into the unsigned
 * ones.
 */
using System;

internal sealed class ByteBufferWriter
{
  private byte[] buffer;

  private uint position;

  public ByteBufferWriter(byte[] buffer, uint position)
  {
    this.buffer = buffer;
    this.position = position;
  }

  public uint Position()
  {
    return position;
  }

  public uint Capacity()
  {
    return (uint)buffer.Length;
  }

  /// <summary>
  /// Reserve with size 0 only checks that the offset is no greater than the array's length, so
  /// seeking to exactly the end is allowed.
  /// </summary>
  public void Seek(uint offset)
  {
    position = Reserve(offset, 0u);
  }

  public void WriteValue(ElementCode code, object value, uint offset, bool flag)
  {
    switch (code)
    {
      case ElementCode.SByte:
        WriteSByte((sbyte)value, offset);
        break;
      case ElementCode.Byte:
        WriteByte((byte)value, offset);
        break;
      case ElementCode.Int16:
        WriteInt16((short)value, offset);
        break;
      case ElementCode.UInt16:
        WriteUInt16((ushort)value, offset);
        break;
      case ElementCode.UInt24:
        WriteUInt24((uint)value, offset);
        break;
      case ElementCode.Int32:
        WriteInt32((int)value, offset);
        break;
      case ElementCode.UInt32:
        WriteUInt32((uint)value, offset);
        break;
      case ElementCode.Double:
        WriteFixed((double)value, offset);
        break;
      case ElementCode.Char:
        WriteChar((char)value, offset);
        break;
      case ElementCode.DateTime:
        WriteDateTime((DateTime)value, offset);
        break;
      // Any other code is treated as a raw byte array whose length comes from the code's size, so
      // the value must hold at least that many bytes.
      default:
        uint size = ElementTypeMap.ToSize(code);
        position = Reserve(offset, size);
        Array.Copy((byte[])value, 0L, buffer, position, size);
        position += size;
        break;
    }
  }

  public void WriteBytes(byte[] data, uint? offset, uint count)
  {
    // A count of 0 means the whole of data.
    if (count == 0)
    {
      count = (uint)data.Length;
    }

    position = Reserve(offset, count);
    Array.Copy(data, 0L, buffer, position, count);
    position += count;
  }

  public void WriteByte(byte value, uint? offset)
  {
    position = Reserve(offset, 1u);
    buffer[position] = value;
    position++;
  }

  public void WriteUInt16(ushort value, uint? offset)
  {
    position = Reserve(offset, 2u);
    byte[] bytes = BitConverter.GetBytes(value);
    if (BitConverter.IsLittleEndian)
    {
      // BitConverter returns host order. Reversing on little-endian hosts puts the high byte
      // first, so the output is big-endian on any host.
      Array.Reverse(bytes);
    }

    buffer[position] = bytes[0];
    buffer[position + 1] = bytes[1];
    position += 2u;
  }

  public void WriteUInt24(uint value, uint? offset)
  {
    position = Reserve(offset, 3u);
    byte[] bytes = BitConverter.GetBytes(value);
    if (BitConverter.IsLittleEndian)
    {
      Array.Reverse(bytes);
    }

    // After the reverse, bytes[0] is the top byte, which is dropped: 0x000A0B0C is written as 0A
    // 0B 0C.
    buffer[position] = bytes[1];
    buffer[position + 1] = bytes[2];
    buffer[position + 2] = bytes[3];
    position += 3u;
  }

  public void WriteUInt32(uint value, uint? offset)
  {
    position = Reserve(offset, 4u);
    byte[] bytes = BitConverter.GetBytes(value);
    if (BitConverter.IsLittleEndian)
    {
      Array.Reverse(bytes);
    }

    buffer[position] = bytes[0];
    buffer[position + 1] = bytes[1];
    buffer[position + 2] = bytes[2];
    buffer[position + 3] = bytes[3];
    position += 4u;
  }

  public void WriteSByte(sbyte value, uint? offset)
  {
    WriteByte((byte)value, offset);
  }

  public void WriteInt16(short value, uint? offset)
  {
    WriteUInt16((ushort)value, offset);
  }

  public void WriteInt24(int value, uint? offset)
  {
    WriteUInt24((uint)value, offset);
  }

  public void WriteInt32(int value, uint? offset)
  {
    WriteUInt32((uint)value, offset);
  }

  public void WriteFixed(double value, uint? offset)
  {
    // Stores a 16.16 fixed-point value: 1.5 becomes 98304, written as 00 01 80 00.
    WriteInt32((int)Math.Round(value * 65536.0), offset);
  }

  public void WriteString(string text, uint? offset, uint count)
  {
    // As in WriteBytes, a count of 0 takes the whole text.
    if (count == 0)
    {
      count = (uint)text.Length;
    }

    // Space is counted first so that a string that does not fit fails before any byte is written:
    // "aé" with count 2 needs 3 bytes.
    uint size = count;
    for (int i = 0; i < count; i++)
    {
      if (text[i] > '\u007f')
      {
        size++;
      }
    }

    // The per-character writes pass null, so they continue from the cursor that Reserve has just
    // set to the start.
    position = Reserve(offset, size);
    for (int i = 0; i < count; i++)
    {
      char ch = text[i];
      // Characters above 0x7F take two bytes, and the space check above counts them as two.
      if (ch > '\u007f')
      {
        WriteUInt16((ushort)ch, null);
      }
      else
      {
        WriteByte((byte)ch, null);
      }
    }
  }

  public void WriteChar(char value, uint? offset)
  {
    // Reserving the character's width here validates an explicit offset before the cursor-based
    // write below.
    position = Reserve(offset, value > '\u007f' ? 2u : 1u);
    if (value > '\u007f')
    {
      WriteUInt16((ushort)value, null);
    }
    else
    {
      WriteByte((byte)value, null);
    }
  }

  public void WriteDateTime(DateTime value, uint? offset)
  {
    position = Reserve(offset, 8u);
    // The first four bytes are zero and only the seconds go into the last four. The elapsed
    // milliseconds since 1970 are rounded, shifted by a fixed constant and divided by 1000.
    TimeSpan elapsed = value.ToUniversalTime() - new DateTime(1970, 1, 1);
    uint seconds = (uint)Math.Round(((long)(elapsed.TotalMilliseconds + 0.5) - -2077545600000L) / 1000.0);
    // With a null offset both writes follow the cursor, because offset + 4 stays null. With an
    // offset they land at offset and offset + 4.
    WriteUInt32(0u, offset);
    WriteUInt32(seconds, offset + 4);
  }

  public void WritePadding(uint count, uint? offset)
  {
    position = Reserve(offset, count);
    for (int i = 0; i < count; i++)
    {
      WriteByte((byte)0, null);
    }
  }

  private uint Reserve(uint? offset, uint size)
  {
    // An explicit offset is checked and returned but does not move the cursor here; each caller
    // sets the cursor from the result.
    if (offset.HasValue)
    {
      uint end = offset.Value + size;
      if ((long)end <= buffer.Length)
      {
        return offset.Value;
      }

      throw new Exception(ResourceStrings.GetString(-1405740438));
    }

    if ((long)(position + size) <= buffer.Length)
    {
      return position;
    }

    throw new Exception(ResourceStrings.GetString(-1405740438));
  }
}
