/*
 * Turns integer ids into strings read from an embedded assembly resource, and caches them by id. O
 * checks the cache and otherwise calls Decrypt. On its first call Decrypt opens the resource and
 * derives a seed. For each id it then seeks to a position computed from the id and the seed, and
 * reads a record. A record can redirect to another id; otherwise its bytes are unscrambled,
 * optionally expanded by Decompress, and turned into a string. The static constructor must run
 * first, because seedAccumulator and flags feed that first-time setup.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

#nullable disable
internal static partial class YFP
{
  /// <summary>
  /// When set, this one key is used for every record; when null, each record supplies its own key.
  /// </summary>
  private static byte[] cachedKey;
  private static YFP.ResourceReader reader;
  private static int state;
  /// <summary>
  /// Used only when there is no shared key; -1 means every record stores its own key length before
  /// its key.
  /// </summary>
  private static short keyLength;
  private static int seed;
  /// <summary>
  /// Consumed once during first-time setup and then reset to zero.
  /// </summary>
  private static int seedAccumulator;
  /// <summary>
  /// Holds only interned results, and also serves as the lock for every stream access.
  /// </summary>
  private static ConcurrentDictionary<int, string> cache = new ConcurrentDictionary<int, string>();
  private static YFP.d flags;

  [MethodImpl(MethodImplOptions.NoInlining)]
  static YFP()
  {
    int num1 = -764158669;
    int num2 = 1278733806 - num1;
    YFP.seedAccumulator += ~-~-(-~~-~((-1747002439 ^ num1) + num2));
    YFP.flags |= (YFP.d) 16;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static string O(int id)
  {
    string str;
    // A cache hit returns without taking the lock; a miss decodes with interning enabled, so the
    // result may be stored.
    return YFP.cache.TryGetValue(id, out str) ? str : YFP.Decrypt(id, true);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static string Decrypt(int id, bool intern)
  {
    int num1 = 863543543;
    int num2 = num1 + 488474107;
    string str1 = null;
    bool redirected = false;
    // The loop repeats only when a record redirects to another id; the next pass checks the cache
    // for that id first.
    while (true)
    {
      if (redirected && YFP.cache.TryGetValue(id, out str1))
        return str1;
      byte[] key;
      byte[] buffer;
      int header;
      int num10;
      int num13;
      int num14;
      // The stream position is shared, so the seek and all reads happen under the lock; the
      // decoding below works on local copies.
      lock (YFP.cache)
      {
        int num3;
        // Runs once, because reader stays non-null afterwards; later calls reuse the stored seed.
        if (YFP.reader == null)
        {
          Assembly executingAssembly = Assembly.GetExecutingAssembly();
          YFP.state |= (-1661285529 ^ num1) + num2;
          Assembly assembly = executingAssembly;
          StringBuilder stringBuilder1 = new StringBuilder();
          int num4 = 209765571 + num1 ^ num2;
          // The resource name is assembled from character codes packed into integers.
          stringBuilder1.Append((char) (byte) num4).Append((char) (byte) (num4 >> 16)).Append((char) (byte) (num4 >> 8)).Append((char) (byte) (num4 >> 24));
          int num5 = (num1 ^ -1585042768) - num2;
          stringBuilder1.Append((char) (byte) (num5 >> 24)).Append((char) (byte) (num5 >> 8)).Append((char) (byte) num5).Append((char) (byte) (num5 >> 16));
          int num6 = 0 - num1 + num2 - 488444071;
          stringBuilder1.Append((char) (byte) num6).Append((char) (byte) (num6 >> 8));
          Stream manifestResourceStream = assembly.GetManifestResourceStream(stringBuilder1.ToString());
          YFP.reader = new YFP.ResourceReader(manifestResourceStream);
          // A zero value means there is no shared key, and the next short gives keyLength; a
          // non-zero value is the byte count of the shared key.
          short num7 = (short) (YFP.reader.ReadInt16() ^ (short) ~-~-(-~~-(-~~(num1 + 488473505 - num2))));
          if (num7 == 0)
            YFP.keyLength = (short) (YFP.reader.ReadInt16() ^ (short) ~-~-~-(-~~-~((num1 ^ -1676478861) + num2)));
          else
            YFP.cachedKey = YFP.reader.ReadBytes(num7);
          num3 = YFP.seedAccumulator;
          YFP.seedAccumulator = 0;
          num3 ^= num1 + 592933194 ^ num2;
          num3 ^= 1268737089 - num1 + num2;
          int num8 = num3 ^ -114351868 + num1 - num2;
          int mixed = ((-1676587700 ^ num1) + num2) * num8 % (-2069230570 - num1 ^ num2);
          int step = (1676576656 ^ num1) - num2;
          // The mixed value is folded with each element the enumerator yields, and step changes on
          // every round.
          Er<int> enumerator = ((Sr<int>) new qr.c(-488474109 - num1 | num2) { n = mixed }).GetEnumerator();
          try
          {
            while (enumerator.RriFd())
            {
              int current = enumerator.RriFv();
              mixed ^= current - step;
              step -= 3 + mixed >> 8;
            }
          }
          finally
          {
            // Runs in finally so that this call happens even when iteration throws.
            if (enumerator != null)
              enumerator.PriFd();
          }
          num3 ^= -~~-~-~-~((num1 ^ 125251958) - num2);
          num3 += mixed;
          YFP.seed = num3;
          YFP.state = YFP.state & num1 + -1947125879 + num2 ^ (-2079400595 - num1 ^ num2);
          if (((int) YFP.flags & -~~-(-~-~~-~((num1 ^ -1676576759) + num2))) == 0)
            YFP.state = -2079379905 - num1 ^ num2;
        }
        else
          num3 = YFP.seed;
        // When state holds this value, a fixed three-character string is returned and no record is
        // read.
        if (YFP.state == (-1676532673 ^ num1) + num2)
          return new string(new char[3]
          {
            (char) (-2079406175 - num1 ^ num2),
            '0',
            (char) (num1 + 488474195 - num2)
          });
        // The record offset mixes the id with the seed, so the same id maps to a different
        // position for a different seed.
        int position = id ^ -2084669703 - num1 + num2 ^ num3 ^ (1448085620 ^ num1) - num2;
        YFP.reader.GetStream().Position = (long) position;
        if (YFP.cachedKey != null)
        {
          key = YFP.cachedKey;
        }
        else
        {
          short length;
          if (YFP.keyLength == (short) -1)
            length = (short) (YFP.reader.ReadInt16() ^ (num1 + 488466684 ^ num2) ^ position);
          else
            length = YFP.keyLength;
          if (length == 0)
          {
            key = null;
          }
          else
          {
            key = YFP.reader.ReadBytes(length);
            // Each key byte is XORed with one byte of the seed, from the low byte up, cycling
            // every four bytes: index 0 uses bits 0-7 and index 5 uses bits 8-15.
            for (int index = 0; index != key.Length; ++index)
              key[index] ^= (byte) (YFP.seed >> ((index & 3) << 3));
          }
        }
        int num9 = YFP.reader.ReadInt32() ^ position ^ -~~-(-~-~~((-1007682973 ^ num1) - num2)) ^ num3;
        // This header value marks a redirect; the four bytes that follow, combined with a
        // seed-derived value, give the id to look up instead.
        if (num9 == (num1 + 2079406101 | num2))
        {
          byte[] numArray = YFP.reader.ReadBytes(4);
          id = -468872120 - num1 - num2 ^ num3;
          // The bytes are assembled in the order 2, 0, 3, 1, from low to high.
          id = (numArray[2] | numArray[3] << 16 | numArray[0] << 8 | numArray[1] << 24) ^ -id;
          redirected = true;
          continue;
        }
        num10 = num1 + 2081013917 + num2;
        int num11 = YFP.state;
        header = num9;
        num13 = num11 - 12;
        // The low header bits give the payload length; other bits are read below as flags.
        num14 = num9 & (1408140806 ^ num1) - num2;
        buffer = YFP.reader.ReadBytes(num14);
      }
      // The three flags select single-byte characters, compressed payload, and skipping the cache.
      bool flag1 = (header & 1659009541 - num1 + num2) != 0;
      bool flag2 = (header & (num1 ^ 602834437 ^ num2)) != 0;
      bool flag3 = (header & 48396805 - num1 + num2) != 0;
      byte num23 = key[1];
      int length1 = buffer.Length;
      byte num24 = (byte) (11 + length1 ^ 7 + num23);
      uint num25 = (key[0] | (uint) key[2] << 8) + ((uint) num24 << 3);
      ushort num26 = 0;
      // The generator advances once every two bytes, and its 16-bit output supplies a low byte and
      // then a high byte. Each output byte also depends on the previous input byte held in num24.
      for (int index = 0; index < length1; ++index)
      {
        if ((index & 1) == 0)
        {
          num25 = num25 * (uint) (488688120 + num1 - num2) + (uint) (num1 ^ 1674057926 ^ num2);
          num26 = (ushort) (num25 >> 16);
        }
        byte num18 = (byte) num26;
        num26 >>= 8;
        byte num22 = buffer[index];
        buffer[index] = (byte) (num23 ^ num22 ^ num24 + 3 ^ num18);
        num24 = num22;
      }
      byte[] bytes;
      int num27;
      if (!flag2)
      {
        num27 = num14;
        bytes = buffer;
      }
      else
      {
        // The first four decoded bytes hold the expanded length in shuffled byte order, and the
        // compressed data starts at offset 4.
        int num28 = buffer[2] | buffer[0] << 16 | buffer[3] << 8 | buffer[1] << 24;
        bytes = new byte[num28];
        YFP.Decompress(buffer, 4, bytes);
        num27 = num28;
      }
      string str2;
      if (flag1 && num13 == num10 - 12)
      {
        char[] chArray1 = new char[num27];
        for (int index = 0; index < num27; ++index)
          chArray1[index] = (char) bytes[index];
        str2 = new string(chArray1);
      }
      else
      {
        // Two bytes per character, low byte first, so 0x41 0x00 becomes 'A'.
        char[] chArray2 = new char[num27 / 2];
        int index1 = 0;
        for (int index2 = 0; index2 < num27; index2 += 2)
          chArray2[index1++] = (char) (bytes[index2] | bytes[1 + index2] << 8);
        str2 = new string(chArray2);
      }
      num13 += num1 + 488474234 - num2 + (3 & num13) << 5;
      // If this check fails, the decoded text is replaced by a number built from the length, the
      // id and num13, formatted with a one-character format string.
      if (num13 != num10 - 12 + ((1676576378 ^ num1 ^ num2) + (num10 - 12 & 3) << 5))
      {
        int num30 = num14 + id ^ -2078469535 - num1 - num2 ^ num13 & (num1 + 488473352 ^ num2);
        StringBuilder stringBuilder = new StringBuilder();
        int num31 = (-1676576367 ^ num1) + num2;
        stringBuilder.Append((char) (byte) num31);
        str2 = num30.ToString(stringBuilder.ToString());
      }
      // Flagged results are decoded again on every call, because they are never stored in the
      // cache.
      if (!flag3 & intern)
      {
        str2 = string.Intern(str2);
        YFP.cache[id] = str2;
      }
      return str2;
    }
  }

  private static AssemblyName GetAssemblyName(Assembly assembly)
  {
    try
    {
      return assembly.GetName();
    }
    catch
    {
      // If GetName throws, the name is rebuilt by parsing FullName.
      return new AssemblyName(assembly.FullName);
    }
  }

  private static byte[] GetPublicKeyToken(AssemblyName name)
  {
    byte[] publicKeyToken = name.GetPublicKeyToken();
    // An empty token is normalized to null, so callers test only for null.
    if (publicKeyToken != null && publicKeyToken.Length == 0)
      publicKeyToken = null;
    return publicKeyToken;
  }

  private static void Decompress(byte[] source, int offset, byte[] output)
  {
    // Each control byte governs the next eight items, with one bit per item. num1 starts at 128,
    // so the first shift reaches 256 and a control byte is read before any item.
    int index = 0;
    int length = output.Length;
    int num1 = 128;
    int num2 = 0;
    while (index < length)
    {
      num1 <<= 1;
      if (num1 == 256)
      {
        num1 = 1;
        num2 = source[offset++];
      }
      if ((num2 & num1) != 0)
      {
        // A set bit marks a two-byte back-reference. The top six bits plus 3 give the length and
        // the low ten bits give the distance, so 0x08 0x05 copies 5 bytes from 5 back.
        int num4 = (source[offset] >> 2) + 3;
        int num5 = (source[offset] << 8 | source[offset + 1]) & 1023;
        offset += 2;
        int num6 = index - num5;
        // A distance that points before the start ends decoding early and leaves the rest of
        // output zero.
        if (num6 < 0)
          return;
        while (--num4 >= 0 && index < length)
          output[index++] = output[num6++];
      }
      else
        output[index++] = source[offset++];
    }
  }

  /// <summary>
  /// Reads little-endian values from the resource stream through a four-byte scratch buffer.
  /// </summary>
  private sealed class ResourceReader
  {
    private Stream stream;
    private byte[] buffer;

    public ResourceReader(Stream stream)
    {
      this.stream = stream;
      this.buffer = new byte[4];
    }

    public Stream GetStream() => this.stream;

    public short ReadInt16()
    {
      this.Fill(2);
      return (short) (this.buffer[0] | this.buffer[1] << 8);
    }

    public int ReadInt32()
    {
      this.Fill(4);
      return this.buffer[0] | this.buffer[1] << 8 | this.buffer[2] << 16 | this.buffer[3] << 24;
    }

    private static void ThrowEndOfStream() => throw new EndOfStreamException();

    /// <summary>
    /// Throws EndOfStreamException unless exactly count bytes arrive; count must be at most 4.
    /// </summary>
    private void Fill(int count)
    {
      int offset = 0;
      int num;
      if (count == 1)
      {
        num = this.stream.ReadByte();
        if (num == -1)
          YFP.ResourceReader.ThrowEndOfStream();
        this.buffer[0] = (byte) num;
      }
      else
      {
        do
        {
          num = this.stream.Read(this.buffer, offset, count - offset);
          if (num == 0)
            YFP.ResourceReader.ThrowEndOfStream();
          offset += num;
        }
        while (offset < count);
      }
    }

    public void Close()
    {
      Stream stream = this.stream;
      // The stream field is cleared before closing, so a second call does nothing.
      this.stream = null;
      if (stream != null)
        stream.Close();
      this.buffer = null;
    }

    public byte[] ReadBytes(int count)
    {
      // At end of stream this returns a shorter array instead of throwing; only a negative count
      // throws.
      byte[] numArray = count >= 0 ? new byte[count] : throw new ArgumentOutOfRangeException();
      int offset = 0;
      do
      {
        int num = this.stream.Read(numArray, offset, count);
        if (num == 0)
          break;
        offset += num;
        count -= num;
      }
      while (count > 0);
      if (offset != numArray.Length)
      {
        byte[] dst = new byte[offset];
        Buffer.BlockCopy(numArray, 0, dst, 0, offset);
        numArray = dst;
      }
      return numArray;
    }
  }
}
