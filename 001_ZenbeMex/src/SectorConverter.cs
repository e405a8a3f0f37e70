/*
 * Converts between sector numbers and byte offsets. With 512-byte sectors, sector 0 starts at byte
 * 512; with 64-byte units, unit 0 starts at byte 0. For example, 2 maps to 1536 in the first case
 * and to 128 in the second.
 */
using System.IO;

internal static class SectorConverter
{
    internal static long ToByteOffset(uint offset, int bytesInSector)
    {
        // Any size other than 512 follows the 64-byte rule.
        return SectorToOffset(offset, bytesInSector == 512);
    }

    internal static long SectorToOffset(uint offset, bool is512)
    {
        if (is512)
            return (offset + 1u) * 512u;
        return offset * 64u;
    }

    internal static uint OffsetToSector(long position, bool is512)
    {
        if (is512)
            return (uint)(position / 512 - 1);
        return (uint)(position / 64);
    }

    internal static void PadToSector(BinaryWriter writer)
    {
        while (writer.BaseStream.Position % 512 != 0)
            writer.Write(0xFFFFFFFF);
    }
}
