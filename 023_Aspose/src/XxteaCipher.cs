/// <summary>
/// Encrypts a byte range in place with an XXTEA-style block scheme. Transform checks its arguments
/// and packs both the data and up to 16 key bytes into little-endian 32-bit words. It then runs
/// Encrypt over the data words and writes them back to the same byte positions. Encrypt updates the
/// word array in place over several passes, and Mix supplies the per-word value that each update
/// adds.
/// </summary>
internal static class XxteaCipher {
    private static uint Mix(uint sum, uint next, uint previous, int index, uint round, uint[] key) {
        // Combines both neighbouring words, the running sum and one key word. The key word is
        // picked by (index & 3) ^ round, so with round 2, word 5 uses key[1 ^ 2] = key[3].
        return (previous >> 5 ^ next << 2) + (next >> 3 ^ previous << 4) ^ (sum ^ next) + (key[index & 3 ^ round] ^ previous);
    }

    /// <summary>
    /// Encrypt data
    /// </summary>
    /// <param name="data">data to encrypt</param>
    /// <param name="offset">offset in data to start encrypt</param>
    /// <param name="length">length of data to encrypt</param>
    /// <param name="key">encrypt key</param>
    public static void Transform(byte[] data, int offset, int length, byte[] key) {
        // Null or empty data returns silently, before the range and key are checked.
        if (data == null || data.Length == 0)
            return;
        // The range must hold whole 32-bit words and at least two of them, so 8 bytes is the
        // smallest length accepted.
        if (offset + length > data.Length || length % 4 != 0 || length < 8)
            throw new System.ArgumentException(ResourceStrings.GetString(-1405735997));
        if (key == null || key.Length > 16)
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405735978));

        uint[] words = new uint[length / 4];
        XxteaCipher.ToUInt32Array(data, offset, length, words, 0);

        // A key shorter than 16 bytes leaves the remaining key words at zero, and trailing bytes
        // that do not fill a word are ignored; a 6-byte key fills only keyWords[0].
        uint[] keyWords = new uint[4];
        XxteaCipher.ToUInt32Array(key, 0, key.Length, keyWords, 0);

        XxteaCipher.Encrypt(words, keyWords);

        // The results overwrite the input bytes at the same offset, and nothing else in data
        // changes.
        XxteaCipher.ToByteArray(words, 0, words.Length, data, offset);
    }

    /// <summary>
    /// Encrypt uint array
    /// </summary>
    /// <param name="values">uint array to encrypt</param>
    /// <param name="key">encrypt key</param>
    private static void Encrypt(uint[] values, uint[] key) {
        int index;
        int last = values.Length - 1;
        if (last < 1) {
            return;
        }

        uint sum;
        uint previous = values[last];
        sum = 0;
        uint next, current;

        // Fewer words get more passes: 2 words give 6 + 26 = 32 rounds, and 4 words give 6 + 13 =
        // 19.
        int rounds = 6 + 52 / (last + 1);
        while (0 < rounds--) {
            sum += 0x9E3779B9;
            // Two bits of the running sum select how the key index is flipped during this pass.
            uint round = (sum >> 2) & 3;
            index = 0;
            for (; index < last; index++) {
                next = values[index + 1];
                ref uint item = ref values[index];
                // Each word is updated in place from its right neighbour, which still holds its
                // old value, and from the word just updated on its left, so the loop order
                // matters.
                item = current = item + XxteaCipher.Mix(sum, next, previous, index, round, key);
                previous = current;
            }

            // The last word wraps around to values[0], which already holds its new value from this
            // pass.
            next = values[0];
            ref uint lastItem = ref values[last];
            lastItem = current = lastItem + XxteaCipher.Mix(sum, next, previous, index, round, key);
            previous = current;
        }
    }

    private static uint[] ToUInt32Array(byte[] source, int sourceIndex, int count, uint[] destination, int destinationIndex) {
        if ((sourceIndex + count) > source.Length)
            throw new System.ArgumentException();

        int wordCount = count / 4;
        if (destinationIndex + wordCount > destination.Length)
            throw new System.ArgumentException();

        int end = sourceIndex + wordCount * 4;
        for (int position = sourceIndex; position < end; position += 4) {
            // Bytes are read little-endian, so 01 02 03 04 becomes 0x04030201.
            destination[destinationIndex + (position - sourceIndex) / 4] = source[position] | ((uint)source[position + 1] << 8) | ((uint)source[position + 2] << 16) | ((uint)source[position + 3] << 24);
        }

        return destination;
    }

    /// <summary>
    /// Convert uint array to byte array
    /// </summary>
    /// <param name="source">source uint array</param>
    /// <param name="sourceIndex">index to start copy</param>
    /// <param name="count">element count to convert</param>
    /// <param name="destination">destination byte array</param>
    /// <param name="destinationIndex">index to start store result</param>
    private static void ToByteArray(uint[] source, int sourceIndex, int count, byte[] destination, int destinationIndex) {
        if ((sourceIndex + count) > source.Length)
            throw new System.ArgumentException();

        int byteCount = count * 4;
        if (destinationIndex + byteCount > destination.Length)
            throw new System.ArgumentException();

        int end = destinationIndex + byteCount;
        for (int position = destinationIndex; position < end; position += 4) {
            // The inverse of ToUInt32Array: the low byte of each word is written first.
            uint word = source[((position - destinationIndex) / 4) + sourceIndex];
            destination[position] = (byte)word;
            destination[position + 1] = (byte)(word >> 8);
            destination[position + 2] = (byte)(word >> 16);
            destination[position + 3] = (byte)(word >> 24);
        }
    }
}
