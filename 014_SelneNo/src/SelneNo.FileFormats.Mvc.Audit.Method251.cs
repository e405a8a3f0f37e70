/*
 * Computes a reflected, table-driven CRC-32 over bytes passed to Update or read from a stream, and
 * can copy the stream elsewhere while it hashes. The running value starts at all ones, and callers
 * receive its bitwise complement. The shared static table is built once from the constant
 * polynomial.
 */
using System.IO;

internal sealed class Crc32Calculator {
    private long byteCount;
    private static uint[] crcTable;
    private uint crc = 4294967295u;
    public Crc32Calculator() {
    }
    static Crc32Calculator() {
        uint polynomial = 3988292384u;
        crcTable = new uint[256];
        for (uint i = 0u; i < 256u; i++) {
            uint value = i;
            for (uint bit = 8u; bit > 0u; bit--) {
                if ((value & 1u) == 1u) {
                    value = value >> 1 ^ polynomial;
                } else {
                    value >>= 1;
                }
            }
            crcTable[(int)i] = value;
        }
    }
    public long GetByteCount() {
        return byteCount;
    }
    public int GetCrcValue() {
        return ~(int)crc;
    }
    public int ComputeFromStream(Stream inStream) {
        return CopyAndCompute(inStream, null);
    }
    /// <summary>
    /// byteCount restarts at zero here but crc does not, so a second call on the same instance
    /// continues from the previous running value. The copy happens before the zero check, so the
    /// final empty read also issues a zero-length Write.
    /// </summary>
    public int CopyAndCompute(Stream inStream, Stream copyTo) {
        if (inStream == null) {
            throw new CodecException4(StringTable.GetString(1522894873));
        }
        byte[] buffer = new byte[8192];
        int readSize = 8192;
        byteCount = 0L;
        int count = inStream.Read(buffer, 0, readSize);
        if (copyTo != null) {
            copyTo.Write(buffer, 0, count);
        }
        while (count > 0) {
            Update(buffer, 0, count);
            count = inStream.Read(buffer, 0, readSize);
            if (copyTo != null) {
                copyTo.Write(buffer, 0, count);
            }
        }
        return ~(int)crc;
    }
    public int UpdateCrc(int initial, byte ch) {
        return CrcStep((uint)initial, ch);
    }
    /// <summary>
    /// Works on a value the caller holds, without touching the crc field and without the initial or
    /// final inversion.
    /// </summary>
    internal static int CrcStep(uint initial, byte ch) {
        return (int)crcTable[((int)initial ^ ch) & 255] ^ (int)(initial >> 8);
    }
    public void Update(byte[] arr, int offset, int count) {
        if (arr == null) {
            throw new CodecException4(StringTable.GetString(1522895072));
        }
        for (int i = 0; i < count; i++) {
            int index = offset + i;
            crc = crc >> 8 ^ crcTable[arr[index] ^ (int)crc & 255];
        }
        byteCount += count;
    }
}
