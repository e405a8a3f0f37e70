/*
 * Writes and reads a 32-bit unsigned value as four bytes at a buffer offset, lowest byte first;
 * for example, 0x12345678 is stored as 78 56 34 12.
 */
using System.Runtime.CompilerServices;

internal sealed class LittleEndianConverter2
{
    internal static void WriteUInt32(uint word, byte[] buffer, int pos)
    {
        buffer[pos] = (byte)((uint)word);
        buffer[pos + 1] = (byte)((uint)word >> 8);
        buffer[pos + 2] = (byte)((uint)word >> 16);
        buffer[pos + 3] = (byte)((uint)word >> 24);
    }
    internal static uint ReadUInt32(byte[] value, int pos)
    {
        return (uint)(value[pos] | (value[pos + 1] << 8) | (value[pos + 2] << 16) | (value[pos + 3] << 24));
    }
}
