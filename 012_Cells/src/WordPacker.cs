/// <summary>
/// Copies bytes into an array of 32-bit words, filling each word from its low byte upward, and
/// compares byte arrays over a given length.
/// </summary>
internal sealed class WordPacker
{
    public static void WriteBytesToWords(uint[] words, uint byteOffset, byte[] source, uint sourceOffset, uint count)
    {
        uint wordIndex = byteOffset / 4u;
        int bytePosition = (int)byteOffset % 4;
        for (int i = 0; i < count; i++)
        {
            // The target byte is cleared before the new one is ORed in. For example, byteOffset 6
            // starts at bits 16-23 of word 1, and the third byte lands in bits 0-7 of word 2.
            words[(int)wordIndex] &= ~(255u << bytePosition * 8);
            words[(int)wordIndex] |= (uint)source[sourceOffset + i] << bytePosition * 8;
            if ((bytePosition = bytePosition + 1) == 4)
            {
                wordIndex++;
                bytePosition = 0;
            }
        }
    }

    public static bool BytesEqual(byte[] first, byte[] second, uint count)
    {
        for (int i = 0; i < count; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }
}
