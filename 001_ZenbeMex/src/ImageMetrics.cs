/*
 * Two integer helpers: a scaling rounded through a 64x intermediate, and a same-length array copy
 * whose first two bytes become a big-endian value.
 */
using System;

internal static class ImageMetrics
{
    internal static int ScaleToPixels(LengthPrefixedRecord record, WriteResult result, ushort divisor)
    {
        return ((64 * record.flags * result.efru() + divisor / 2) / divisor + 32) / 64;
    }

    internal static byte[] PrependUInt16(byte[] data, ushort value)
    {
        byte[] array = new byte[data.Length];
        array[0] = (byte)(value >> 8);
        array[1] = (byte)value;
        Array.Copy(data, 2, array, 2, data.Length - 2);
        return array;
    }
}
