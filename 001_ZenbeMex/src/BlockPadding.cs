/*
 * Pads a byte array to a multiple of 8 with copies of the pad length, optionally to at least 40
 * bytes, and strips that padding after checking it.
 */
using System;


internal sealed class BlockPadding
{
    private BlockPadding()
    {
    }


    public static byte[] AddPadding(byte[] input)
    {
        return BlockPadding.AddPaddingWithMinimum(input, true);
    }


    public static byte[] AddPaddingWithMinimum(byte[] input, bool padToMinimum)
    {
        int inputLength = input.Length;
        // + binds tighter than <<, so this is ((n >> 3) + 1) * 8: 13 bytes become 16 with three
        // bytes of 3, and 16 become 24, so at least one byte is always added.
        int paddedLength = (inputLength >> 3) + 1 << 3;
        if (padToMinimum)
        {
            paddedLength = Math.Max(40, paddedLength);
        }
        byte paddingByte = (byte) (paddedLength - inputLength);
        byte[] padded = new byte[paddedLength];
        Array.Copy(input, 0, padded, 0, inputLength);
        for (int i = inputLength; i < paddedLength; i++)
        {
            padded[i] = paddingByte;
        }
        return padded;
    }


    public static byte[] RemovePadding(byte[] input)
    {
        int result2 = input.Length;
        byte paddingByte = input[result2 - 1];
        int paddingLength = (int) paddingByte;
        int bytesToStrip = paddingLength;
        int length = result2 - bytesToStrip;
        int grabAbsoluteIndex = (length - 1);
        int result = 0;
        for (int i = 0; i < result2; ++i)
        {
            // fits is all ones past index length - 1 and zero before it, so only pad bytes that
            // differ from the pad value set bits, and every byte is visited whatever it holds.
            int fits = ((grabAbsoluteIndex - i) >> 31);
            result |= ((paddingByte ^ input[i]) & fits);
        }
        result |= (result2 & 0x7);
        // This term is nonzero when the length exceeds 40, so only lengths of 8 to 40 in steps of
        // 8 pass.
        result |= ((40 - result2) >> 31);
        result |= ((paddingLength - 1) >> 31);
        result |= (length >> 31);
        if (result != 0)
        {
            throw new WriteException(StringTable.cgza(1246073072));
        }
        byte[] strippedInput = new byte[length];
        Array.Copy(input, 0, strippedInput, 0, length);
        return strippedInput;
    }
}
