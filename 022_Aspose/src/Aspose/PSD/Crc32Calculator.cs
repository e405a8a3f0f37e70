/*
 * Builds a 256-entry lookup table for a right-shifting CRC once, in the static constructor, and
 * gives each instance its own running length and register.
 */
using Aspose.PSD.CoreExceptions;
using System.IO.Compression;

namespace Aspose.PSD
{
  internal sealed class Crc32Calculator
  {
    private static readonly uint[] crcTable = new uint[256];
    private long length;
    /// <summary>
    /// The running register starts with all 32 bits set.
    /// </summary>
    private uint crc = uint.MaxValue;

    static Crc32Calculator()
    {
      uint polynomial = 3988292384;
      for (uint index1 = 0; index1 < 256U; ++index1)
      {
        uint entry = index1;
        for (uint index2 = 8; index2 > 0U; --index2)
        {
          // A set low bit shifts the entry right and folds in the polynomial; a clear bit only
          // shifts. Eight rounds consume one byte's bits.
          if (((int) entry & 1) == 1)
            entry = entry >> 1 ^ polynomial;
          else
            entry >>= 1;
        }
        // Index 0 has no set bits, so no XOR ever happens and its entry is 0.
        Crc32Calculator.crcTable[(int) index1] = entry;
      }
    }
  }
}
