/*
 * Converts a decimal to and from 16 bytes: the four 32-bit parts from decimal.GetBits, each laid
 * out by BitConverter in the machine's byte order.
 */
using System;
using System.Collections.Generic;

#nullable disable
internal static class DecimalConverter
{
  internal static byte[] DecimalToBytes(decimal value)
  {
    int[] bits = decimal.GetBits(value);
    List<byte> bytes = new List<byte>();
    foreach (int num in bits)
      bytes.AddRange((IEnumerable<byte>) BitConverter.GetBytes(num));
    return bytes.ToArray();
  }

  internal static decimal BytesToDecimal(byte[] data)
  {
    decimal num = 0.0M;
    // Arrays shorter than 16 bytes give 0, and any bytes past the 16th are ignored.
    if (data.Length > 15)
    {
      int[] bits = new int[4];
      for (int index = 0; index <= 15; index += 4)
        bits[index / 4] = BitConverter.ToInt32(data, index);
      num = new decimal(bits);
    }
    return num;
  }
}
