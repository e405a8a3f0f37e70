/// <summary>
/// Writes and reads 32-bit unsigned values least significant byte first, so 0x12345678 is stored as
/// 78 56 34 12.
/// </summary>
internal sealed class LittleEndian2 {
    private LittleEndian2() {
    }

    internal static void WriteUInt32(uint value, byte[] buffer, int offset) {
        buffer[offset++] = (byte)(value);
        buffer[offset++] = (byte)(value >> 8);
        buffer[offset++] = (byte)(value >> 16);
        buffer[offset++] = (byte)(value >> 24);
    }

    internal static uint ReadUInt32(byte[] buffer, int offset) {
        // The fourth byte is shifted as uint, so a set high bit cannot make the result negative.
        return (
            (uint)(buffer[offset++] | (buffer[offset++] << 8) | (buffer[offset++] << 16)) |
            ((uint)buffer[offset++] << 24));
    }
}
