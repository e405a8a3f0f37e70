using System;
internal static class CodecTables
{
  /// <summary>
  /// Builds a 1408-byte table whose identity range starts at index 256, so indexes from -256 up to
  /// 1151 relative to that base are valid.
  /// </summary>
  public static DataBlock2 CreateByteTables()
  {
    byte[] numArray = new byte[1408 /*0x0580*/];
    int length = 256 /*0x0100*/;
    int num1 = 255;
    // Entries 256..511 map each byte value to itself.
    for (int index = 0; index <= num1; ++index)
      numArray[length + index] = (byte) index;
    int num2 = length + 128 /*0x80*/;
    int num3 = 511;
    // Overwrites 512..895 with 255, covering identity entries from 128 upward and beyond.
    for (int index = 128 /*0x80*/; index <= num3; ++index)
      numArray[num2 + index] = byte.MaxValue;
    // Entries 896..1279 are zeroed; the final 128 bytes stay at their default of zero too.
    Array.Clear(numArray, num2 + 512 /*0x0200*/, 384 /*0x0180*/);
    DataBlock2 block = default(DataBlock2);
    block.Length = length;
    block.Bytes = numArray;
    block.Shorts = (short[]) null;
    return block;
  }

  /// <summary>
  /// Same layout as the byte table with 12-bit values: the identity range starts at 4096.
  /// </summary>
  public static DataBlock2 CreateShortTables()
  {
    short[] numArray = new short[22528];
    int length = 4096 /*0x1000*/;
    int num1 = 4095;
    for (int index = 0; index <= num1; ++index)
      numArray[length + index] = (short) index;
    int num2 = length + 2048 /*0x0800*/;
    int num3 = 8191 /*0x1FFF*/;
    for (int index = 2048 /*0x0800*/; index <= num3; ++index)
      numArray[num2 + index] = (short) 4095 /*0x0FFF*/;
    Array.Clear(numArray, num2 + 8192 /*0x2000*/, 6144 /*0x1800*/);
    DataBlock2 block = default(DataBlock2);
    block.Length = 4096 /*0x1000*/;
    block.Bytes = (byte[]) null;
    block.Shorts = numArray;
    return block;
  }
}
