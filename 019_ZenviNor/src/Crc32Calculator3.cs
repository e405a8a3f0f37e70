/*
 * Computes CRC-32 style checksums from a 256-entry lookup table built once in the static
 * constructor. An instance keeps a running register, which starts at all ones, and a byte count.
 * Update folds bytes into the register, and GetCrcValue returns the bitwise complement of it.
 * CopyAndChecksum reads a stream in 8 KB blocks and can copy each block to a second stream.
 * Compute makes the same pass without the copy.
 */
using System;
using System.IO;
using ZenviNor.CadExceptions;

internal sealed class Crc32Calculator3
{
    /// <summary>
    /// Entry i is the register value after byte i has been shifted through eight right-shift steps.
    /// The table is shared by every instance and by the static helpers.
    /// </summary>
    private static readonly uint[] crcTable;

    static Crc32Calculator3()
    {
        uint num = 3988292384u;
        crcTable = new uint[256];
        for (uint num2 = 0u; num2 < 256u; num2 += 1u)
        {
            uint num3 = num2;
            for (uint num4 = 8u; num4 > 0u; num4 -= 1u)
            {
                // Right-shifting form: when the low bit is set, the shifted value is XORed with
                // the constant held in num.
                if ((num3 & 1u) == 1u)
                {
                    num3 = (num3 >> 1 ^ num);
                }
                else
                {
                    num3 >>= 1;
                }
            }
            crcTable[num2] = num3;
        }
    }

    /// <summary>
    /// The register starts at all ones and is complemented on read, so a checksum over no bytes
    /// comes out as 0.
    /// </summary>
    private uint crc = uint.MaxValue;

    private long length;

    public int GetCrcValue()
    {
        return (int)(~crc);
    }

    public long GetLength()
    {
        return length;
    }

    public static int Compute(Stream input, int count)
    {
        return CopyAndChecksum(input, null, count);
    }

    public static int CopyAndChecksum(Stream input, Stream output, int count)
    {
        if (input == null)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923323148));
        }
        Crc32Calculator3 calculator = new Crc32Calculator3();
        byte[] buffer = new byte[8192];
        int num = 8192;
        // A negative count means read to the end of the stream. Otherwise each read is capped at
        // the bytes still wanted. For example, count 10000 reads 8192 bytes, then 1808, then
        // requests 0 and stops.
        if (count >= 0)
        {
            num = Math.Min(num, count);
        }
        calculator.length = 0L;
        int num2 = input.Read(buffer, 0, num);
        if (output != null)
        {
            output.Write(buffer, 0, num2);
        }
        if (count >= 0)
        {
            count -= num2;
        }
        calculator.length += (long)num2;
        // The loop ends when a read returns 0. This also happens once count reaches 0, because the
        // request size then becomes 0.
        while (num2 > 0)
        {
            calculator.Update(buffer, 0, num2);
            if (count >= 0)
            {
                num = Math.Min(num, count);
            }
            num2 = input.Read(buffer, 0, num);
            if (output != null)
            {
                output.Write(buffer, 0, num2);
            }
            if (count >= 0)
            {
                count -= num2;
            }
            calculator.length += (long)num2;
        }
        return (int)(~calculator.crc);
    }

    public int UpdateByte(int value, byte data)
    {
        return UpdateCrc((uint)value, data);
    }

    public void Update(byte[] data, int offset, int count)
    {
        if (data == null)
        {
            throw new CompressorException(ResourceStrings2.GetString(-923323173));
        }
        uint num = crc;
        uint[] array = crcTable;
        for (int i = 0; i < count; i++)
        {
            int num2 = offset + i;
            // Table step: the register's low byte XORed with the input byte picks an entry, and
            // that entry is XORed with the register shifted right by 8.
            num = (num >> 8 ^ array[(num ^ data[num2]) & 255u]);
        }
        crc = num;
        length += (long)count;
    }

    /// <summary>
    /// Single-byte step on a register value the caller supplies. The instance's crc and length are
    /// left untouched.
    /// </summary>
    internal int UpdateCrc(uint value, byte index)
    {
        uint[] array = crcTable;
        return (int)(array[(value ^ index) & 255u] ^ value >> 8);
    }
}
