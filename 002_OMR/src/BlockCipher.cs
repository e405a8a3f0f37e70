/// <summary>
/// Transforms a byte range in place with a word-mixing cipher under a key of up to 16 bytes.
/// Decrypt checks the range and packs both the data and the key into little-endian 32-bit words
/// with ToWords. Transform then runs the rounds, calling Mix once per word, and ToBytes writes the
/// words back over the same range. The caller's array holds the result and no output buffer is
/// returned.
/// </summary>
internal static class BlockCipher
{
    public static void Decrypt(byte[] data, int offset, int count, byte[] key)
    {
        if (data.Length == 0 || data.Length == 0)
        {
            return;
        }
        // The range must lie inside data, be a whole number of 32-bit words and hold at least two
        // words. Transform leaves a single word unchanged, so fewer than two words are rejected
        // here.
        if (offset + count > data.Length || count % 4 != 0 || count < 8)
        {
            throw new System.ArgumentException(StringResolver.Lookup(-1098452070));
        }

        if (key == null || key.Length > 16)
        {
            throw new System.ArgumentNullException(StringResolver.Lookup(-1098451985));
        }

        // Key bytes fill keyWords from index 0, and a short key leaves the later words zero. Bytes
        // past the last multiple of four are dropped, so a 6-byte key yields one word.
        uint[] words = new uint[count / 4];
        ToWords(data, offset, count, words, 0);
        uint[] keyWords = new uint[4];
        ToWords(key, 0, key.Length, keyWords, 0);
        Transform(words, keyWords);
        ToBytes(words, 0, words.Length, data, offset);
    }

    private static void Transform(uint[] values, uint[] keyWords)
    {
        int last = values.Length - 1;
        if (last < 1)
        {
            return;
        }

        uint sum;
        uint z = values[last];
        sum = 0u;
        // Fewer words get more rounds: 2 words (8 bytes) give 6 + 52/2 = 32 rounds, and 16 words
        // give 6 + 3 = 9.
        int rounds = 6 + 52 / (last + 1);
        // Runs exactly rounds times, because the post-decrement tests the old value.
        while (0 < rounds--)
        {
            sum += 2654435769u;
            // e takes bits 2 and 3 of the running sum, a value from 0 to 3. Together with p & 3 it
            // picks which key word Mix uses.
            uint e = sum >> 2 & 3;
            int p = 0;
            // Each word gets a Mix of its right neighbour y and the word just updated before it
            // (z), so changes ripple forward through the block. z starts as the last word.
            for (; p < last; p++)
            {
                uint y = values[p + 1];
                ref uint reference = ref values[p];
                uint updated = (reference += Mix(sum, y, z, p, e, keyWords));
                z = updated;
            }

            // The last word wraps around: its right neighbour is word 0, already updated this
            // round, and p equals last here.
            uint first = values[0];
            ref uint reference2 = ref values[last];
            uint updatedLast = (reference2 += Mix(sum, first, z, p, e, keyWords));
            z = updatedLast;
        }
    }

    private static uint[] ToWords(byte[] source, int offset, int count, uint[] target, int targetIndex)
    {
        if (offset + count > source.Length)
        {
            throw new System.ArgumentException();
        }

        int wordCount = count / 4;
        if (targetIndex + wordCount > target.Length)
        {
            throw new System.ArgumentException();
        }

        int end = offset + wordCount * 4;
        int i = offset;
        while (i < end)
        {
            // Little-endian: bytes 01 02 03 04 become 0x04030201.
            target[targetIndex + (i - offset) / 4] = source[i] | ((uint)source[i + 1] << 8) | ((uint)source[i + 2] << 16) | ((uint)source[i + 3] << 24);
            i += 4;
        }

        return target;
    }

    private static void ToBytes(uint[] source, int offset, int count, byte[] target, int targetIndex)
    {
        if (offset + count > source.Length)
        {
            throw new System.ArgumentException();
        }

        int byteCount = count * 4;
        if (targetIndex + byteCount > target.Length)
        {
            throw new System.ArgumentException();
        }

        int end = targetIndex + byteCount;
        int i = targetIndex;
        while (i < end)
        {
            // Reverse of ToWords: the low byte of each word is written first.
            uint word = source[(i - targetIndex) / 4 + offset];
            target[i] = (byte)word;
            target[i + 1] = (byte)(word >> 8);
            target[i + 2] = (byte)(word >> 16);
            target[i + 3] = (byte)(word >> 24);
            i += 4;
        }
    }

    /// <summary>
    /// The key index (p &amp; 3) ^ e is always 0 to 3, so keyWords must have four entries.
    /// </summary>
    private static uint Mix(uint sum, uint y, uint z, int p, uint e, uint[] keyWords) => ((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4)) ^ (sum ^ y) + (keyWords[(p & 3) ^ e] ^ z);
}
