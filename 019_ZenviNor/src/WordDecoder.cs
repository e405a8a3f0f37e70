/// <summary>
/// Packs each 8 input bytes into one long made of four big-endian 16-bit words, ordered word3,
/// word0, word1, word2 from high to low; for example, 00 01 00 02 00 03 00 04 gives
/// 0x0004000100020003.
/// </summary>
sealed class WordDecoder : RasterDrawerBase
{
 protected override long[] DecodeLongs(byte[] data)
 {
  int length = data.Length;
  long[] result = new long[length / 8];
  int index = 0;

  for (int i = 0; i < length; i += 8)
  {
   long word0 = ((long)data[i] << 8) | data[i + 1];
   long word1 = ((long)data[i + 2] << 8) | data[i + 3];
   long word2 = ((long)data[i + 4] << 8) | data[i + 5];
   long word3 = ((long)data[i + 6] << 8) | data[i + 7];

   result[index++] = ((word3 << 48) | (word0 << 32) | (word1 << 16) | word2);
  }

  return result;
 }
}
