/*
 * Maps integer signatures to strings stored in an embedded resource. Lookup returns a cached
 * string or calls Decrypt. Under a lock, Decrypt opens the resource once, derives a key seed and
 * seeks to a position computed from the signature. There it reads a length-tagged entry, unmixes
 * it with key bytes and a generator, and may XOR it with the assembly's public key token or expand
 * it. It then decodes the bytes as single-byte or UTF-16 text. The cache, reader, key fields and
 * state are static and shared, and the static constructor must create the cache before any lookup.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal static partial class StringResolver
{
  /// <summary>
  /// Key used for every entry when the resource header gives a nonzero size; when it is null,
  /// entries use keyLength instead.
  /// </summary>
  private static byte[] sharedKey;

  /// <summary>
  /// Holds resolved strings by signature, and is also the lock object for reader setup and all
  /// stream access.
  /// </summary>
  private static ConcurrentDictionary<int, string> cache;

  /// <summary>
  /// Key mix computed once at setup and reused on later calls; its four bytes also XOR the
  /// per-entry key bytes.
  /// </summary>
  private static int keySeed;

  /// <summary>
  /// Fixed key size for each entry, where -1 means each entry stores its own size.
  /// </summary>
  private static short keyLength;

  private static byte[] publicKeyToken;

  private static ResourceStreamReader reader;

  private static CacheFlags cacheFlags;

  /// <summary>
  /// Compared with fixed values to choose the short fixed result, to gate the token XOR and to pick
  /// single-byte decoding.
  /// </summary>
  private static int state;

  /// <summary>
  /// Seeded by the static constructor, folded into the key mix at setup, then cleared.
  /// </summary>
  private static int counter;

  [MethodImpl(MethodImplOptions.NoInlining)]
  static StringResolver()
  {
    int num2 = 925698326;
    int num = num2 + -1957412356;
    // Created here so that Lookup's unlocked read and Decrypt's lock both have an object before
    // the first call.
    StringResolver.cache = new ConcurrentDictionary<int, string>();
    StringResolver.counter += -~~-(-~-~~-~(-1726796686 - num2 + num));
    // Setup tests this flag and overwrites state when it is clear.
    StringResolver.cacheFlags |= CacheFlags.Initialized;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static string Lookup(int signature)
  {
    string item;
    // Cache hits skip the lock entirely; a miss goes to Decrypt, which also caches the result
    // unless the entry forbids it.
    if (StringResolver.cache.TryGetValue(signature, out item))
    {
      return item;
    }
    return StringResolver.Decrypt(signature, cachingAllowedByCaller: true);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private static string Decrypt(int signature, bool cachingAllowedByCaller)
  {
    int num = -1684466689;
    int num2 = num + 1204028205;
    string value = null;
    bool checkCache = false;
    // The loop repeats only when an entry redirects to another signature. From the second pass on,
    // the cache is checked first, because the target may already be resolved.
    while (true)
    {
      if (checkCache && StringResolver.cache.TryGetValue(signature, out value))
      {
        return value;
      }
      checkCache = true;
      StringBuilder stringBuilder;
      int num3;
      int keyMix;
      byte[] keyBytes;
      byte[] payload;
      int length;
      int stateSnapshot;
      int expected;
      int marker;
      int flagBits;
      byte[] token;
      // Seeking and reading happen under the lock so concurrent lookups cannot interleave on the
      // shared stream; everything after the lock works on local copies.
      lock (StringResolver.cache)
      {
        // Setup runs once: it opens the resource named by the characters built below, reads the
        // key header, takes the public key token and derives keySeed.
        if (StringResolver.reader == null)
        {
          Assembly executingAssembly = Assembly.GetExecutingAssembly();
          Assembly callingAssembly = Assembly.GetCallingAssembly();
          StringResolver.state |= (num ^ -2027788119) + num2;
          Assembly resourceAssembly = executingAssembly;
          stringBuilder = new StringBuilder();
          num3 = num + 1741235000 - num2;
          stringBuilder.Append((char)(num3 >> 16)).Append((char)num3);
          num3 = -666952490 - num + num2;
          stringBuilder.Append((char)num3).Append((char)(num3 >> 16));
          num3 = 1741038386 + num - num2;
          stringBuilder.Append((char)(num3 >> 16)).Append((char)num3);
          num3 = 1592609576 - num ^ num2;
          stringBuilder.Append((char)(num3 >> 16)).Append((char)num3);
          num3 = 1741562676 + num - num2;
          stringBuilder.Append((char)(num3 >> 16)).Append((char)num3);
          num3 = 2026120410 ^ num ^ num2;
          stringBuilder.Append((char)num3);
          // A missing resource yields a null stream, so the first header read throws.
          Stream manifestResourceStream = resourceAssembly.GetManifestResourceStream(stringBuilder.ToString());
          StringResolver.reader = new ResourceStreamReader(manifestResourceStream);
          short num17 = (short)(StringResolver.reader.ReadInt16() ^ (short)(-~-~-~~-~(-1203997875 - num + num2)));
          if (num17 == 0)
          {
            StringResolver.keyLength = (short)(StringResolver.reader.ReadInt16() ^ (short)~-(-~~-(-~-~~(num + -2130061409 ^ num2))));
          }
          else
          {
            StringResolver.sharedKey = StringResolver.reader.ReadBytes(num17);
          }
          callingAssembly = executingAssembly;
          AssemblyName assemblyName = StringResolver.GetAssemblyName(callingAssembly);
          StringResolver.publicKeyToken = StringResolver.GetPublicKeyToken(assemblyName);
          keyMix = StringResolver.counter;
          keyMix ^= (num ^ -1107349048) + num2;
          StringResolver.counter = 0;
          long derivedKey = KeyDerivation.ComputeKey();
          keyMix ^= (int)derivedKey;
          keyMix ^= -979150008 - num - num2;
          int mixed = keyMix;
          int offset = 0;
          int start = mixed;
          // Sequence values are folded into mixed together with a running offset; the result feeds
          // num16, which is added into keyMix.
          GeneratorBase<int> sequence = new Sequences.NumberSequence(-2026112211 ^ num | num2) { Start = start };
          IValueEnumerator<int> enumerator = sequence.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              int item = enumerator.GetCurrent();
              mixed ^= item - offset;
              offset += mixed >> 1;
            }
          }
          finally
          {
            if (enumerator != null)
            {
              enumerator.Dispose();
            }
          }
          int num15 = mixed - (481307238 - num ^ num2) ^ (11921770 ^ num) + num2;
          int num16 = num15 * (2130067416 - num - num2) % (2036549950 ^ num ^ num2);
          keyMix ^= num + 1204743263 - num2 + -~-~~-(-~~-~((-2026113955 ^ num) + num2));
          keyMix ^= -~~-(-~-~-~~(884182863 - num ^ num2));
          keyMix = num16 + keyMix;
          StringResolver.state = StringResolver.state & num + 1472463519 - num2 ^ (-2026237785 ^ num) + num2;
          StringResolver.keySeed = keyMix;
          if (((int)StringResolver.cacheFlags & ~-(-~~-(-~-~~(1204028189 + num - num2)))) == 0)
          {
            StringResolver.state = 2130104469 - num ^ num2;
          }
        }
        else
        {
          // Later calls reuse the stored seed instead of rerunning the derivation.
          keyMix = StringResolver.keySeed;
        }
        if (StringResolver.state == (num ^ -2026207375) + num2)
        {
          char[] array8 = new char[3]
          {
            (char)(1204028293 + num - num2),
            '0',
            (char)(2130062195 - num ^ num2)
          };
          return new string(array8);
        }
        // The entry offset comes from the signature XORed with the key mix, so each signature
        // addresses its own entry.
        int position = signature ^ num + -418535164 - num2 ^ keyMix;
        position ^= 1284114984 ^ num ^ num2;
        StringResolver.reader.GetStream().Position = position;
        if (StringResolver.sharedKey != null)
        {
          keyBytes = StringResolver.sharedKey;
        }
        else
        {
          short keySize;
          if (StringResolver.keyLength == -1)
          {
            keySize = (short)(StringResolver.reader.ReadInt16() ^ num + -2130055967 + num2 ^ position);
          }
          else
          {
            keySize = StringResolver.keyLength;
          }
          if (keySize == 0)
          {
            keyBytes = null;
          }
          else
          {
            keyBytes = StringResolver.reader.ReadBytes(keySize);
            // Each key byte is XORed with one byte of keySeed, cycling by j mod 4; for example, j
            // 5 uses bits 8 to 15.
            for (int j = 0; j != keyBytes.Length; j++)
            {
              keyBytes[j] ^= (byte)(StringResolver.keySeed >> ((3 & j) << 3));
            }
          }
        }
        length = StringResolver.reader.ReadInt32() ^ position ^ -~-~-~-~~-~((497314995 ^ num) - num2) ^ keyMix;
        // A sentinel length marks a redirect. The next four bytes form a new signature and the
        // loop restarts, so the result is cached under that new signature.
        if (length == (-1204028207 - num | num2))
        {
          byte[] redirect = StringResolver.reader.ReadBytes(4);
          signature = num ^ 635147057 ^ num2 ^ keyMix;
          // Bytes are combined with byte 2 lowest, then bytes 0, 3 and 1.
          signature = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -signature;
          continue;
        }
        stateSnapshot = StringResolver.state;
        expected = 1205636019 + num - num2;
        marker = stateSnapshot - 12;
        // The raw word is kept for the flag tests below before the mask reduces length to a byte
        // count.
        flagBits = length;
        length &= (num ^ -1220805844) + num2;
        payload = StringResolver.reader.ReadBytes(length);
        token = StringResolver.publicKeyToken;
      }
      bool isAscii = (flagBits & (667157293 + num ^ num2)) != 0;
      bool isCompressed = (flagBits & -17421525 - num - num2) != 0;
      bool noCache = (flagBits & (952370387 ^ num ^ num2)) != 0;
      byte seedByte = keyBytes[1];
      int dataLength = payload.Length;
      // Each step's previous value is the prior encoded byte, so every output byte depends on the
      // one before it.
      byte previous = (byte)(dataLength + 11 ^ 7 + seedByte);
      uint generator = (keyBytes[0] | (uint)keyBytes[2] << 8) + ((uint)previous << 3);
      ushort pad = 0;
      for (int i = 0; i < dataLength; i++)
      {
        // The generator advances on even indices; the low byte of its top half pads that index,
        // and the high byte pads the next odd one.
        if ((i & 1) == 0)
        {
          generator = generator * (uint)(num + -2129848110 + num2) + (uint)((num ^ 2015012368) - num2);
          pad = (ushort)(generator >> 16);
        }
        byte padByte = (byte)pad;
        pad >>= 8;
        byte current = payload[i];
        payload[i] = (byte)(seedByte ^ current ^ 3 + previous ^ padByte);
        previous = current;
      }
      // The token XOR runs when exactly one of these holds: a token exists, or the state snapshot
      // differs from expected.
      if (token != null != !(stateSnapshot == expected))
      {
        for (int i = 0; i < length; i++)
        {
          byte tokenByte = token[7 & i];
          // Token bytes cycle over eight entries, each rotated left by three bits; for example,
          // 0x81 becomes 0x0C.
          tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
          payload[i] = (byte)(payload[i] ^ tokenByte);
        }
      }
      int count;
      byte[] output;
      if (!isCompressed)
      {
        count = length;
        output = payload;
      }
      else
      {
        // Compressed entries begin with a 4-byte output size, with byte 2 lowest, then bytes 3, 0
        // and 1; the data starts after it.
        count = payload[2] | payload[0] << 16 | payload[3] << 8 | payload[1] << 24;
        output = new byte[count];
        StringResolver.Decompress(payload, 4, output);
      }
      // Single-byte text maps each byte to one char; other text is decoded as UTF-16
      // little-endian, two bytes per char.
      if (isAscii && marker == expected - 12)
      {
        char[] chars = new char[count];
        for (int i = 0; i < count; i++)
        {
          chars[i] = (char)output[i];
        }
        value = new string(chars);
      }
      else
      {
        value = Encoding.Unicode.GetString(output, 0, output.Length);
      }
      marker += -2130061996 + num + num2 + (marker & 3) << 5;
      // When the marker check fails, the decoded text is replaced by a number formatted with a
      // one-char format string.
      if (marker != expected - 12 + ((num ^ 2026112172 ^ num2) + (expected - 12 & 3) << 5))
      {
        int code = signature + length ^ -1203091637 - num + num2 ^ marker & (1204026914 + num ^ num2);
        stringBuilder = new StringBuilder();
        num3 = 2130062211 - num - num2;
        stringBuilder.Append((char)(byte)num3);
        value = code.ToString(stringBuilder.ToString());
      }
      // The string is interned and cached only if both the entry flag and the caller allow it.
      if (!noCache & cachingAllowedByCaller)
      {
        value = string.Intern(value);
        StringResolver.cache[signature] = value;
      }
      return value;
    }
  }

  /// <summary>
  /// Falls back to parsing FullName when GetName throws.
  /// </summary>
  private static AssemblyName GetAssemblyName(Assembly assembly)
  {
    try
    {
      return assembly.GetName();
    }
    catch
    {
      return new AssemblyName(assembly.FullName);
    }
  }

  private static byte[] GetPublicKeyToken(AssemblyName assemblyName)
  {
    // An empty token is turned into null so that Decrypt's token test treats it as absent.
    byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
    if (publicKeyToken != null && publicKeyToken.Length == 0)
    {
      publicKeyToken = null;
    }
    return publicKeyToken;
  }

  /// <summary>
  /// Expands a back-reference stream. A flag byte comes before each group of eight items, read from
  /// its lowest bit up: a set bit means a two-byte reference, a clear bit means a literal byte. For
  /// example, reference bytes 0x08 0x05 give a count of 2+3=5 and a distance of 5. Copying is byte
  /// by byte, so a copy may overlap its own output.
  /// </summary>
  private static void Decompress(byte[] source, int offset, byte[] destination)
  {
    int written = 0;
    int mask = 128;
    int flags = 0;
    int length = destination.Length;
    while (written < length)
    {
      if ((mask = mask << 1) == 256)
      {
        mask = 1;
        flags = source[offset++];
      }
      if ((flags & mask) != 0)
      {
        int count = (source[offset] >> 2) + 3;
        int distance = (source[offset] << 8 | source[offset + 1]) & 1023;
        offset += 2;
        int from = written - distance;
        // A distance that reaches before the start ends decoding, and the rest of destination
        // stays zero.
        if (from < 0)
        {
          return;
        }
        while ((count = count - 1) >= 0 && written < length)
        {
          destination[written++] = destination[from++];
        }
      }
      else
      {
        destination[written++] = source[offset++];
      }
    }
  }

  /// <summary>
  /// Little-endian reader over the resource stream, used only inside the lock.
  /// </summary>
  private sealed class ResourceStreamReader
  {
    private Stream stream;

    private byte[] buffer;

    public ResourceStreamReader(Stream stream)
    {
      this.stream = stream;
      buffer = new byte[4];
    }

    public Stream GetStream()
    {
      return stream;
    }

    public short ReadInt16()
    {
      FillBuffer(2);
      return (short)(buffer[0] | buffer[1] << 8);
    }

    public int ReadInt32()
    {
      FillBuffer(4);
      return buffer[0] | buffer[1] << 8 | buffer[2] << 16 | buffer[3] << 24;
    }

    private static void ThrowEndOfStream()
    {
      throw new EndOfStreamException();
    }

    private void FillBuffer(int count)
    {
      // Loops because Read may return fewer bytes than asked; if the stream ends first, it throws.
      int offset = 0;
      int read = 0;
      if (count == 1)
      {
        read = stream.ReadByte();
        if (read == -1)
        {
          ThrowEndOfStream();
        }
        buffer[0] = (byte)read;
        return;
      }
      do
      {
        read = stream.Read(buffer, offset, count - offset);
        if (read == 0)
        {
          ThrowEndOfStream();
        }
        offset += read;
      }
      while (offset < count);
    }

    public void Close()
    {
      // Fields are cleared first, so a second call does nothing.
      Stream current = stream;
      stream = null;
      if (current != null)
      {
        current.Close();
      }
      buffer = null;
    }

    public byte[] ReadBytes(int count)
    {
      // Unlike FillBuffer, this stops quietly at end of stream and returns a shorter, trimmed
      // array.
      if (count < 0)
      {
        throw new ArgumentOutOfRangeException();
      }
      byte[] result = new byte[count];
      int offset = 0;
      do
      {
        int read = stream.Read(result, offset, count);
        if (read == 0)
        {
          break;
        }
        offset += read;
        count -= read;
      }
      while (count > 0);
      if (offset != result.Length)
      {
        byte[] trimmed = new byte[offset];
        Buffer.BlockCopy(result, 0, trimmed, 0, offset);
        result = trimmed;
      }
      return result;
    }
  }
}
