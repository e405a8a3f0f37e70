/*
 * Computes a standard CRC-32 using a 256-entry lookup table built once per type. The running crc
 * starts at all ones and is complemented whenever a result is returned. CopyAndHash reads a stream
 * in 8 KB chunks, hashes each chunk through Update and can copy the chunks to a second stream.
 * UpdateCrc is a static single-byte step that works on a value supplied by the caller.
 */
using System.IO;

internal sealed class Crc32Calculator2
{
    private long totalLength;

    private static uint[] crcTable;

    private uint crc = 4294967295u;

    public Crc32Calculator2()
    {
    }

    static Crc32Calculator2()
    {
        // This is 0xEDB88320, the reflected CRC-32 polynomial. Each table entry is a byte's
        // remainder after eight shift-and-xor steps.
        uint polynomial = 3988292384u;
        crcTable = new uint[256];
        for (uint i = 0u; i < 256u; i ++) {
            uint value = i;
            for (uint bit = 8u; bit > 0u; bit --) {
                if ((value & 1u) == 1u) {
                    value = (value >> 1) ^ polynomial;
                } else {
                    value >>= 1;
                }
            }

            crcTable[(int)i] = value;
        }
    }

    public long GetTotalLength()
    {
        return totalLength;
    }

    public int GetValue()
    {
        return (int)~crc;
    }

    public int ComputeHash(Stream source)
    {
        return CopyAndHash(source, null);
    }

    public int CopyAndHash(Stream source, Stream target)
    {
        if (source == null) {
            throw new NullArgumentException(ResourceStrings2.GetString(-923323148));
        }

        byte[] buffer = new byte[8192];
        int bufferSize = 8192;
        // Only totalLength is reset here. The running crc carries over from earlier Update or
        // CopyAndHash calls on this instance.
        totalLength = 0L;
        int read = source.Read(buffer, 0, bufferSize);
        if (target != null) {
            // The first chunk is copied before the loop. The last read returns 0, so the final
            // Write is given a count of 0.
            target.Write(buffer, 0, read);
        }

        while (read > 0) {
            Update(buffer, 0, read);
            read = source.Read(buffer, 0, bufferSize);
            if (target != null) {
                target.Write(buffer, 0, read);
            }
        }

        return ~(int)crc;
    }

    public int UpdateHash(int hash, byte value)
    {
        return UpdateCrc((uint)hash, value);
    }

    internal static int UpdateCrc(uint crcValue, byte value)
    {
        // Does not touch the crc field. The caller starts the value, carries it between bytes and
        // complements it at the end.
        return (int)(crcTable[((int)crcValue ^ value) & 255] ^ (crcValue >> 8));
    }

    public void Update(byte[] data, int offset, int count)
    {
        if (data == null) {
            throw new NullArgumentException(ResourceStrings2.GetString(-923323173));
        }

        int i = 0;
        while (i < count) {
            int index = offset + i;
            // One table lookup per byte, indexed by the low byte of crc xored with the data byte.
            crc = (crc >> 8) ^ crcTable[data[index] ^ (int)crc & 255];
            i ++;
        }

        totalLength += count;
    }
}
