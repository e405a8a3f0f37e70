/*
 * Computes a CRC-32 checksum with a table-driven algorithm that processes the least significant
 * bit first. A static constructor fills one shared 256-entry table. Each instance keeps a register
 * that starts at all ones. Update advances that register byte by byte, and GetChecksum and
 * ComputeChecksum return its bitwise complement. ComputeChecksum reads a stream in 8192-byte
 * chunks and can copy each chunk to a second stream, while UpdateChecksum steps a caller-held
 * register with no inversion.
 */
using System.IO;

[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal sealed class Crc32Calculator
{
    static Crc32Calculator()
    {
        uint num = 3988292384U;
        crcTable = new uint[256];
        // Each entry is the byte value shifted right eight times, with the polynomial in num XORed
        // in whenever a 1 bit falls out; entry 0 stays 0.
        for (uint num2 = 0U; num2 < 256U; num2 += 1U)
        {
            uint num3 = num2;
            for (uint num4 = 8U; num4 > 0U; num4 -= 1U)
            {
                bool flag = (num3 & 1U) == 1U;
                if (flag)
                {
                    num3 = (num3 >> 1 ^ num);
                }
                else
                {
                    num3 >>= 1;
                }
            }
            crcTable[(int)num2] = num3;
        }
    }

    public Crc32Calculator()
    {
    }

    public long GetByteCount()
    {
        return totalBytesRead;
    }

    public int GetChecksum()
    {
        // With no bytes processed the register is still all ones, so the result is 0.
        uint num = ~this.runningCrc;
        return (int)num;
    }

    public int ComputeChecksum(Stream input)
    {
        return this.ComputeChecksum(input, null);
    }

    public int ComputeChecksum(Stream input, Stream output)
    {
        bool flag = input == null;
        if (flag)
        {
            throw new NullArgumentException("The input stream must not be null.");
        }
        byte[] array = new byte[8192];
        int num = 8192;
        // Only the byte count is reset here; runningCrc keeps its value, so a second call on the
        // same instance continues the earlier checksum.
        this.totalBytesRead = 0L;
        int num2 = input.Read(array, 0, num);
        bool flag2 = output != null;
        if (flag2)
        {
            output.Write(array, 0, num2);
        }
        while (num2 > 0)
        {
            this.Update(array, 0, num2);
            num2 = input.Read(array, 0, num);
            bool flag3 = output != null;
            if (flag3)
            {
                output.Write(array, 0, num2);
            }
        }
        return (int)(~(int)this.runningCrc);
    }

    public static int UpdateChecksum(int intSeed, byte input)
    {
        return Crc32Calculator.UpdateCrc((uint)intSeed, input);
    }

    internal static int UpdateCrc(uint oldValue, byte input)
    {
        uint[] array = Crc32Calculator.crcTable;
        uint num = oldValue;
        uint[] array2 = array;
        // Picks the table entry from the register's low byte XORed with the input, then XORs in
        // the register shifted right by 8; for example, oldValue 0 and input 0 select entry 0 and
        // return 0.
        ulong num2 = (ulong)(num ^ (uint)input) & 255ul;
        uint num3 = array2[num2] ^ oldValue >> 8;
        return (int)num3;
    }

    public void Update(byte[] buffer, int offset, int length)
    {
        bool flag = buffer == null;
        if (flag)
        {
            throw new NullArgumentException("The data buffer must not be null.");
        }
        for (int i = 0; i < length; i++)
        {
            int num = offset + i;
            this.runningCrc = (this.runningCrc >> 8 ^ Crc32Calculator.crcTable[(int)(buffer[num] ^ (byte)this.runningCrc)]);
        }
        this.totalBytesRead += (long)length;
    }

    private long totalBytesRead;

    private uint runningCrc = uint.MaxValue;

    private static uint[] crcTable;
}
