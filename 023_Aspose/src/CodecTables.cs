/*
 * Builds clamping lookup tables read at an offset index: entry Length+i holds i while i is in
 * range, the top value for a band above that, and zero below it or further above.
 */
using System;
internal static class CodecTables
{
  public static DataBlock2 CreateByteTables()
  {
    byte[] table = new byte[1408];
    int length = 256;
    int lastIdentity = 255;
    for (int index = 0; index <= lastIdentity; ++index)
      table[length + index] = (byte) index;
    // Byte layout: indices 0–255 stay zero, 256–511 map to 0–255, 512–895 hold 255 and the rest
    // are zero; e.g. table[256+300] is 255 and table[256-5] is 0.
    int saturationBase = length + 128;
    int lastSaturated = 511;
    for (int index = 128; index <= lastSaturated; ++index)
      table[saturationBase + index] = byte.MaxValue;
    Array.Clear(table, saturationBase + 512, 384);
    DataBlock2 block = default(DataBlock2);
    block.Length = length;
    block.Bytes = table;
    block.Shorts = null;
    return block;
  }

  public static DataBlock2 CreateShortTables()
  {
    short[] table = new short[22528];
    int length = 4096;
    int lastIdentity = 4095;
    for (int index = 0; index <= lastIdentity; ++index)
      table[length + index] = (short) index;
    // Shorts use the same layout at a 4096 scale: 4096–8191 map to 0–4095, 8192–14335 hold 4095
    // and everything else is zero.
    int saturationBase = length + 2048;
    int lastSaturated = 8191;
    for (int index = 2048; index <= lastSaturated; ++index)
      table[saturationBase + index] = (short) 4095;
    Array.Clear(table, saturationBase + 8192, 6144);
    DataBlock2 block = default(DataBlock2);
    block.Length = 4096;
    block.Bytes = null;
    block.Shorts = table;
    return block;
  }
}
