/*
 * Byte array helpers that strip leading zero bytes, right-align bytes into a zero-filled array of
 * fixed length, and run a ByteTransformer over an array.
 */
using System;

#nullable enable
internal sealed class ByteArrayHelpers
{
  public static byte[] TrimLeadingZeros(byte[] data)
  {
    int index = 0;
    byte[] buffer;
    int num;
    do
    {
      buffer = data;
      num = index;
      index = num + 1;
    }
    while ((int) buffer[num] == 0 && index < data.Length);
    --index;
    if (index <= 0)
      return data;
    byte[] dst = new byte[data.Length - index];
    Buffer.BlockCopy((Array) data, index, (Array) dst, 0, dst.Length);
    return dst;
  }

  public static byte[] PadToLength(byte[] data, int length)
  {
    byte[] dst = new byte[length];
    // Pads on the left, so {1,2} at length 4 becomes {0,0,1,2}. A length shorter than the data
    // gives a negative offset and BlockCopy throws.
    Buffer.BlockCopy((Array) data, 0, (Array) dst, dst.Length - data.Length, data.Length);
    return dst;
  }

  public static byte[] ApplyTransform(ByteTransformer transformer, byte[] data)
  {
    return transformer.d(data);
  }
}
