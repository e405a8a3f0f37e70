/// <summary>
/// Converts between bytes and lowercase hexadecimal text. TransformBlock writes two ASCII digits
/// for each input byte, and TransformFinalBlock reads digit pairs back into bytes.
/// </summary>
internal sealed class HexEncoding : IBlockTransform
{
    private static readonly byte[] HexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 97, 98, 99, 100, 101, 102 };

    public int InputBlockSize()
    {
        return 2;
    }

    public int TransformBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        int processed = 0;
        int written = 0;
        while (processed < count)
        {
            // The high nibble goes first: byte 0x3C writes '3' (51) and then 'c' (99).
            output[outputOffset + written] = HexDigits[input[inputOffset] >> 4 & 15];
            output[outputOffset + written + 1] = HexDigits[input[inputOffset] & 15];
            inputOffset++;
            processed++;
            written += 2;
        }
        return count * 2;
    }

    public int OutputBlockSize()
    {
        return 1;
    }

    public int TransformFinalBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
        // An odd trailing character is dropped by the halving, and the return value counts the
        // bytes written.
        int byteCount = count / 2;
        for (int i = 0; i < byteCount; i++)
        {
            byte high = input[inputOffset + i * 2];
            byte low = input[inputOffset + i * 2 + 1];
            // Characters at or above 'a' (97) are read as letters. For "3c", the high character 51
            // gives 3<<4 = 48, the low character 99 gives 12, and the byte is 60.
            if (high < 97)
            {
                output[outputOffset] = (byte)((high - 48) << 4);
            }
            else
            {
                output[outputOffset] = (byte)((high - 97 + 10) << 4);
            }
            if (low < 97)
            {
                output[outputOffset] += (byte)(low - 48);
            }
            else
            {
                output[outputOffset] += (byte)(low - 97 + 10);
            }
            outputOffset++;
        }
        return byteCount;
    }
}
