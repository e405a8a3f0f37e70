/*
 * Wraps the six-byte header of an icon file: a reserved word, a type word and an image count, each
 * read as a 16-bit value from the byte array. A header can be built from a count or from raw
 * bytes, read from the start of a stream, and checked with Validate.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using System;

internal sealed class IconHeader
{
  private byte[] data;

  public IconHeader(int count)
  {
    // The count is truncated to 16 bits and laid out in the platform's byte order by BitConverter;
    // for a count of 3 on a little-endian machine the header is 00 00 01 00 03 00.
    byte[] bytes = BitConverter.GetBytes((short) count);
    this.SetBytes(new byte[6]
    {
      (byte) 0,
      (byte) 0,
      (byte) 1,
      (byte) 0,
      bytes[0],
      bytes[1]
    });
  }

  public IconHeader(byte[] bytes) => this.SetBytes(bytes);

  public byte[] GetBytes() => this.data;

  private void SetBytes(byte[] bytes) => this.data = bytes;

  public short ReadReserved() => BitConverter.ToInt16(this.GetBytes(), 0);

  public short ReadType() => BitConverter.ToInt16(this.GetBytes(), 2);

  public short ReadCount() => BitConverter.ToInt16(this.GetBytes(), 4);

  public static IconHeader ReadFrom(StreamContainer stream)
  {
    // The position is reset first, so the header is always taken from offset zero, whatever was
    // read before.
    stream.Position = 0L;
    byte[] buffer = new byte[6];
    stream.Read(buffer);
    return new IconHeader(buffer);
  }

  public static bool Validate(IconHeader header, bool throwOnError)
  {
    // A valid header needs reserved 0, type 1 and a count of at least 1. With throwOnError, the
    // first failing check in that order throws an ImageException that carries the bad value.
    bool flag = (int) header.ReadReserved() == 0 && (int) header.ReadType() == 1 && (int) header.ReadCount() >= 1;
    if (!flag && throwOnError)
    {
      if (header.ReadReserved() != (short) 0)
      {
        string str = StringDecoder.DecodeString(312989787);
        short num = header.ReadReserved();
        throw new ImageException(str + num.ToString());
      }
      if (header.ReadType() != (short) 1)
      {
        string str = StringDecoder.DecodeString(312989705);
        short num = header.ReadType();
        throw new ImageException(str + num.ToString());
      }
      if (header.ReadCount() <= (short) 0)
      {
        string str = StringDecoder.DecodeString(312989752);
        short num = header.ReadCount();
        throw new ImageException(str + num.ToString());
      }
    }
    return flag;
  }
}
