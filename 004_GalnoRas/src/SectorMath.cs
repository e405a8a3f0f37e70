/*
 * Maps sector indexes to byte offsets and back. With 512-byte sectors the offset is shifted by one
 * sector: index 3 gives (3+1)*512 = 2048, and 2048 maps back to 3. Otherwise 64-byte units with no
 * shift are used. PadToSector fills a writer with 0xFFFFFFFF words up to the next 512-byte
 * boundary.
 */
using System;

/// <summary>
/// Information of Big Block Allocation Table.
/// </summary>
[CodecMarker]
internal sealed class SectorMath
{
    /// <summary>Converts index to position.</summary>
    internal static long SectorOffset(uint index, int sectorSize)
    {
        // Any sector size other than 512 takes the 64-byte path.
        return SectorOffset(index, sectorSize == 512);
    }

    internal static long SectorOffset(uint index, bool is512)
    {
        if (is512)
        {
            return (index + 1) * 512;
        }
        else
        {
            return index * 64;
        }
    }

    internal static uint SectorIndex(long position, bool is512)
    {
        if (is512)
        {
            return (uint)(position / 512 - 1);
        }
        else
        {
            return (uint)(position / 64);
        }
    }

    internal static void PadToSector(System.IO.BinaryWriter writer)
    {
        while (writer.BaseStream.Position % 512 != 0)
        {
            writer.Write(UInt32.MaxValue);
        }
    }
}
