/*
 * Computes a table-driven, reflected 32-bit CRC. A running value starts at all ones and is updated
 * byte by byte through a shared static table, and the result is its bitwise complement.
 * UpdateBytes and ComputeAndCopy change the instance state and also count the bytes processed.
 * ComputeChecksum and UpdateCrc are pure helpers that only read the table.
 */
using System.IO;

internal sealed class Crc32Calculator
{
    private static readonly uint[] crcTable;

    /// <summary>
    /// Builds the 256-entry table once per process. For each byte value it runs eight right shifts
    /// and xors in the polynomial whenever the shifted-out low bit is 1.
    /// </summary>
    static Crc32Calculator()
    {
        uint polynomial = 3988292384u;
        crcTable = new uint[256];
        for (uint i = 0u; i < 256u; i++)
        {
            uint entry = i;
            for (uint j = 8u; j > 0; j--)
            {
                if ((entry & 1u) == 1u)
                {
                    entry = (entry >> 1) ^ polynomial;
                }
                else
                {
                    entry >>= 1;
                }
            }

            crcTable[i] = entry;
        }
    }

    /// <summary>
    /// The running CRC starts at all ones, and GetValue complements it, so with no input GetValue
    /// returns 0.
    /// </summary>
    private uint crc = uint.MaxValue;
    private long totalLength;

    public Crc32Calculator()
    {
    }

    public int GetValue()
    {
        uint result = ~crc;
        return (int)result;
    }

    public long GetTotalLength() => totalLength;

    /// <summary>
    /// UpdateByte does no pre- or post-inversion, so the caller must pass and keep the running,
    /// uncomplemented value.
    /// </summary>
    public int UpdateByte(int current, byte value) => UpdateCrc((uint)current, value);

    public int ComputeStream(Stream input) => ComputeAndCopy(input, null);

    public int ComputeAndCopy(Stream input, Stream output)
    {
        if (input == null)
        {
            throw new ZenviNor.CadExceptions.CompressorException(ResourceStrings2.GetString(-923323148));
        }

        byte[] buffer = new byte[8192];
        int count = 8192;
        // Only the length counter is reset here. The running crc is not, so a second call
        // continues from the value left by earlier updates.
        totalLength = 0L;
        int read = input.Read(buffer, 0, count);
        // Each chunk is copied to output before it is hashed, and the final zero-length read also
        // triggers a Write of 0 bytes.
        if (output != null)
        {
            output.Write(buffer, 0, read);
        }

        while (read > 0)
        {
            UpdateBytes(buffer, 0, read);
            read = input.Read(buffer, 0, count);
            if (output != null)
            {
                output.Write(buffer, 0, read);
            }
        }

        return ~(int)crc;
    }

    public void UpdateBytes(byte[] data, int offset, int count)
    {
        if (data == null)
        {
            throw new ZenviNor.CadExceptions.CompressorException(ResourceStrings2.GetString(-923323173));
        }

        for (int i = 0; i < count; i++)
        {
            int index = offset + i;
            // Xors the low byte of the running value with the input byte to pick a table entry,
            // then xors that entry with the value shifted right by 8.
            crc = (crc >> 8) ^ crcTable[data[index] ^ (int)(crc & 0xFFu)];
        }

        totalLength += count;
    }

    /// <summary>
    /// ComputeChecksum is stateless: it inverts the seed, processes the data and inverts again, so
    /// passing a previous result as seed continues that checksum.
    /// </summary>
    public uint ComputeChecksum(byte[] data, uint seed)
    {
        uint value = ~seed;
        for (int i = 0; i < data.Length; i++)
        {
            value = (value >> 8) ^ crcTable[(int)((value ^ data[i]) & 0xFFu)];
        }

        return ~value;
    }

    internal int UpdateCrc(uint current, byte value) => (int)(crcTable[(int)((current ^ value) & 0xFFu)] ^ (current >> 8));
}
