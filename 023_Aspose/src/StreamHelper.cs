using System;
using System.IO;
[MarkerAttribute2]
internal static class StreamHelper
{
  [MarkerAttribute2]
  internal static int ReadArray(Stream stream, Array array, int offset, int count)
  {
    // A zero count returns before the bound check runs.
    if (count == 0)
      return 0;
    // Byte arrays are read straight from the stream in a single call and may return fewer bytes
    // than requested.
    if (array is byte[] buffer)
      return stream.Read(buffer, offset, count);
    // Offset and count are in elements; they are turned into byte positions here. For example, 10
    // ints from offset 2 span bytes 8..47.
    int elementSize = ArrayHelpers.GetElementSize(array.GetType().GetElementType());
    int num1 = count * elementSize;
    int num2 = Math.Min(4096 /*0x1000*/, num1);
    byte[] numArray = new byte[num2];
    int num3 = offset * elementSize;
    int num4 = num3 + num1;
    // The end position is checked against the byte length of the array; a stream that ends
    // early is handled by the loop below.
    if (num4 > Buffer.ByteLength(array))
      throw new ArgumentOutOfRangeException("offset");
    int num5 = 0;
    while (num3 < num4)
    {
      int val2 = num4 - num3;
      int count1 = Math.Min(num2, val2);
      int num6 = StreamHelper.ReadBytes(stream, numArray, 0, count1);
      // A zero-byte read means end of stream, so the loop stops and the byte count read so far is
      // returned.
      if (num6 != 0)
      {
        Buffer.BlockCopy((Array) numArray, 0, array, num3, num6);
        num3 += num6;
        num5 += num6;
      }
      else
        break;
    }
    // The result is a byte count, not an element count.
    return num5;
  }

  [MarkerAttribute2]
  internal static void WriteArray(Stream stream, Array array, int offset, int count)
  {
    // Data is written in chunks of at most 4096 bytes, which keeps the temporary buffers small.
    foreach (ArraySegment<byte> segment in ArrayHelpers.EnumerateByteSegments(array, offset, count, 4096 /*0x1000*/))
      stream.Write(segment.Array, segment.Offset, segment.Count);
  }

  [MarkerAttribute2]
  internal static int ReadBytes(Stream stream, byte[] buffer, int offset, int count)
  {
    int num = 0;
    // Keeps reading until count bytes arrive or the stream returns 0, so a short read happens only
    // at end of stream.
    while (num < count)
    {
      int read = stream.Read(buffer, offset + num, count - num);
      if (read == 0)
        break;
      num += read;
    }
    return num;
  }
}
