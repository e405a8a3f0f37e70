/*
 * Integer helpers for rounded size scaling and for writing a big-endian two-byte header into a
 * copied buffer.
 */
using System;

[CodecMarkerAttribute]
internal static class BlockMath
{
  internal static int ComputeBlockCount(HdmxDeviceRecord record, ShortPair pair, ushort unitsPerEm)
  {
    var scale = 64;
    int scaled = scale * record.Size * pair.First;
    // Example: size 12, value 1000, 2048 units: (768000+1024)/2048=375, then (375+32)/64=6.
    int count = ((scaled + unitsPerEm / 2) / (int)unitsPerEm + 32) / 64;
    return count;
  }
  internal static byte[] PrependHeader(byte[] source, ushort header)
  {
    var array = new byte[source.Length];
    array[0] = (byte)(header >> 8);
    array[1] = (byte)header;
    Array.Copy(source, 2, array, 2, source.Length - 2);
    return array;
  }

}
