/// <summary>
/// Static helpers that flatten an int array into bytes by taking the BitConverter bytes of every
/// value and keeping a fixed number of bytes per value. PackLowBytes keeps one, PackThreeBytes
/// three and PackFourBytes four, while PackRgb555 writes two bytes holding a 5-5-5 packed form. The
/// output length is values.Length times that count.
/// </summary>
internal sealed class IntArrayPacker
{
    public static byte[] PackLowBytes(int[] values)
    {
        byte[] result = new byte[values.Length];
        {
            int index = 0;
            while (index < values.Length)
            {
                byte[] bytes = System.BitConverter.GetBytes(values[index]);
                // bytes[0] is the least significant byte on little-endian machines, so 0x1234
                // becomes 0x34.
                result[index] = bytes[0];
                index++;
            }
        }

        return result;
    }

    public static byte[] PackRgb555(int[] values, bool setTopBit)
    {
        byte[] bytes;
        int index, byteIndex;
        int bytesPerValue = 2;
        byte[] result = new byte[values.Length * bytesPerValue];
        for (index = 0; index < values.Length; index++)
        {
            bytes = System.BitConverter.GetBytes(values[index]);
            int topBit;
            int offset = index * bytesPerValue;
            if (setTopBit)
            {
                topBit = 32768;
            }
            else
            {
                topBit = 0;
            }

            // Keeps the top five bits of each of the first three bytes. For 0x00FF8040 on a
            // little-endian machine, 0x40 gives 0x2000, 0x80 gives 0x200 and 0xFF gives 0x1F,
            // totalling 0x221F, or 0xA21F once setTopBit adds bit 15.
            int high = bytes[0] >> 3 << 10;
            int middle = bytes[1] >> 3 << 5;
            int low = bytes[2] >> 3;
            bytes = System.BitConverter.GetBytes((ushort)(topBit | high | middle | low));
            for (byteIndex = 0; byteIndex < bytes.Length; byteIndex++)
            {
                result[offset + byteIndex] = bytes[byteIndex];
            }
        }

        return result;
    }

    public static byte[] PackThreeBytes(int[] values)
    {
        int index, byteIndex;
        int bytesPerValue = 3;
        byte[] result = new byte[values.Length * bytesPerValue];
        for (index = 0; index < values.Length; index++)
        {
            byte[] bytes = System.BitConverter.GetBytes(values[index]);
            int offset = index * bytesPerValue;
            // Stops before the fourth byte, which drops the most significant byte on little-endian
            // machines.
            for (byteIndex = 0; byteIndex < bytes.Length - 1; byteIndex++)
            {
                result[offset + byteIndex] = bytes[byteIndex];
            }
        }

        return result;
    }

    public static byte[] PackFourBytes(int[] values)
    {
        int index, byteIndex;
        int bytesPerValue = 4;
        byte[] result = new byte[values.Length * bytesPerValue];
        for (index = 0; index < values.Length; index++)
        {
            byte[] bytes = System.BitConverter.GetBytes(values[index]);
            int offset = index * bytesPerValue;
            for (byteIndex = 0; byteIndex < bytes.Length; byteIndex++)
            {
                result[offset + byteIndex] = bytes[byteIndex];
            }
        }

        return result;
    }
}
