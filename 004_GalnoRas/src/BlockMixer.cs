/// <summary>
/// Encrypts a byte range in place with the XXTEA (Corrected Block TEA) block cipher. Encrypt checks
/// the range and key, unpacks the bytes into little-endian 32-bit words, runs EncryptBlock over the
/// whole array as one block, and then packs the words back over the same bytes. Mix is the per-word
/// mixing step, and the key is always used as four words.
/// </summary>
internal static class BlockMixer
{
  /// <summary>
  /// Combines the two neighbouring words, the running sum and one key word. The key word is chosen
  /// by (index &amp; 3) ^ round, because &amp; binds tighter than ^ in C#.
  /// </summary>
  private static uint Mix(uint sum, uint next, uint previous, int index, uint round, uint[] key)
  {
    return (previous >> 5 ^ next << 2) + (next >> 3 ^ previous << 4) ^ (sum ^ next) + (key[index & 3 ^ (int) round] ^ previous);
  }

  public static void Encrypt(byte[] data, int offset, int count, byte[] key)
  {
    if (data.Length == 0 || data.Length == 0)
      return;
    // The range must hold at least two whole words (count 8, 12, 16 and so on) and must lie inside
    // data.
    if (offset + count > data.Length || count % 4 != 0 || count < 8)
      throw new System.ArgumentException("data");
    if (key == null || key.Length > 16)
      throw new System.ArgumentNullException("S");
    uint[] words = new uint[count / 4];
    BlockMixer.ToUInt32Array(data, offset, count, words, 0);
    // A key shorter than 16 bytes leaves the unfilled key words at zero, and trailing key bytes
    // past a multiple of four are dropped.
    uint[] keyWords = new uint[4];
    BlockMixer.ToUInt32Array(key, 0, key.Length, keyWords, 0);
    BlockMixer.EncryptBlock(words, keyWords);
    BlockMixer.ToByteArray(words, 0, words.Length, data, offset);
  }

  private static void EncryptBlock(uint[] words, uint[] key)
  {
    int last = words.Length - 1;
    int index;
    if (last < 1)
      return;
    uint previous = words[last];
    uint sum = 0;
    // Fewer words get more passes. For example, 2 words give 6 + 52/2 = 32 rounds, and 13 words
    // give 6 + 4 = 10 rounds.
    int rounds = 6 + 52 / (last + 1);
    while (0 < rounds--)
    {
      sum += 2654435769U;
      uint round = sum >> 2 & 3U;
      for (index = 0; index < last; ++index)
      {
        uint next = words[index + 1];
        uint mixed;
        words[index] = mixed = words[index] + BlockMixer.Mix(sum, next, previous, index, round, key);
        previous = mixed;
      }
      uint first = words[0];
      ref uint lastWord = ref words[last];
      uint mixedLast;
      // The last word wraps around and uses words[0] as its next neighbour; after the loop, index
      // equals last.
      lastWord = mixedLast = lastWord + BlockMixer.Mix(sum, first, previous, index, round, key);
      previous = mixedLast;
    }
  }

  private static uint[] ToUInt32Array(
    byte[] source,
    int offset,
    int count,
    uint[] target,
    int targetOffset)
  {
    if (offset + count > ((System.Array) source).Length)
      throw new System.ArgumentException();
    int wordCount = count / 4;
    if (targetOffset + wordCount > target.Length)
      throw new System.ArgumentException();
    int end = offset + wordCount * 4;
    int position = offset;
    int index = targetOffset;
    for (; position < end; position += 4)
      target[index++] = source[position] | (uint) source[position + 1] << 8 | (uint) source[position + 2] << 16 | (uint) source[position + 3] << 24;
    return target;
  }

  private static void ToByteArray(uint[] source, int offset, int count, byte[] target, int targetOffset)
  {
    if (offset + count > source.Length)
      throw new System.ArgumentException();
    int byteCount = count * 4;
    if (targetOffset + byteCount > target.Length)
      throw new System.ArgumentException();
    int end = targetOffset + byteCount;
    int position = targetOffset;
    for (; position < end; position += 4)
    {
      uint word = source[(position - targetOffset) / 4 + offset];
      target[position] = (byte) word;
      target[position + 1] = (byte) (word >> 8);
      target[position + 2] = (byte) (word >> 16);
      target[position + 3] = (byte) (word >> 24);
    }
  }
}
