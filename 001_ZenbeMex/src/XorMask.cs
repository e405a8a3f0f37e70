/// <summary>
/// XORs a 32- or 64-bit mask into a byte array at an offset, lowest byte first, so mask 0x11223344
/// applies 0x44, 0x33, 0x22 and 0x11 in turn. Applying the same mask twice restores the data.
/// XorInt32Bounded stops at the array end instead of running past it.
/// </summary>
internal static class XorMask {

    public static void XorInt32(byte[] data, int offset, int mask) {
        for (int i = 0; i < 4; i++) {
            data[offset++] ^= (byte)(mask >> i * 8);
        }
    }

    public static void XorInt32Bounded(byte[] data, int offset, int mask) {
        for (int i = 0; i < 4; i++) {
            if (offset >= data.Length) {
                return;
            }
            data[offset++] ^= (byte)(mask >> i * 8);
        }
    }

    public static void XorInt64(byte[] data, int offset, long mask) {
        for (int i = 0; i < 8; i++) {
            data[offset++] ^= (byte)(mask >> i * 8);
        }
    }
}
