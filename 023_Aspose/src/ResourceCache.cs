/*
 * Resolves integer ids to strings stored in an embedded manifest resource and caches each result
 * in a concurrent dictionary. Lookup answers from the cache and otherwise calls LoadString. Under
 * a lock on the dictionary, LoadString opens the resource on first use and derives a key from
 * static state. It then seeks to an id-dependent offset, reads a length-and-flags word, unmasks
 * the payload, optionally expands it with Decompress, and builds the string from one- or two-byte
 * characters. The static constructor runs first; it creates the dictionary and sets the seed and
 * option bits that the first load consumes.
 */
using System.Reflection;
using System.Collections.Concurrent;

using System;
using System.Text;
using System.IO;

internal static partial class ResourceCache
{
    /// <summary>
    /// Creates the cache and sets an option bit and the seed. The first-use branch of LoadString
    /// reads the seed once and then zeroes it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ResourceCache()
    {
        int num = 689358180;
        int num2 = 268368721 ^ num;
        strings = new ConcurrentDictionary<int, string>();
        options = (ResourceCache.ResourceOptions)16 | options;
        seed += -~-~-~~-~(num + 498398512 - num2);
    }

    /// <summary>
    /// The fast path reads the cache without taking the lock. A miss falls through to LoadString
    /// with store set, and LoadString checks the cache again before locking.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static string Lookup(int id)
    {
        string result2;
        if (strings.TryGetValue(id, out result2))
        {
            return result2;
        }

        return ResourceCache.LoadString(id, true);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string LoadString(int id, bool store)
    {
        int num = -783002156;
        int num2 = -1332807119 - num;
        string result2 = null;
        while (true)
        {
            if (strings.TryGetValue(id, out result2))
            {
                return result2;
            }

            ConcurrentDictionary<int, string> concurrentDictionary = strings;
            bool lockTaken = false;
            try
            {
                // The lock makes one thread at a time position and read the shared stream. Because
                // Monitor.Enter reports through lockTaken, finally exits only a lock that was
                // actually taken.
                System.Threading.Monitor.Enter(concurrentDictionary, ref lockTaken);
                int num7;
                // A null reader means first use, or a load after the stream was closed: this
                // branch opens the resource, reads its header and derives key. Otherwise the
                // stored key is reused.
                if (reader == null)
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    Assembly assembly;
                    try
                    {
                        // GetCallingAssembly can throw PlatformNotSupportedException, and the
                        // executing assembly is used instead. Either way, assembly is overwritten
                        // with the executing assembly before its name is read.
                        assembly = Assembly.GetCallingAssembly();
                    }
                    catch (PlatformNotSupportedException)
                    {
                        assembly = executingAssembly;
                    }

                    state |= (235365131 ^ num) - num2;
                    Assembly assembly2 = executingAssembly;
                    // The resource name is built character by character from the bytes of three
                    // computed integers, each emitted in its own fixed byte order.
                    StringBuilder stringBuilder = new StringBuilder();
                    int num3 = 1722037006 - num ^ num2;
                    stringBuilder.Append((char)(byte)(num3 >> 8)).Append((char)(byte)(num3 >> 24)).Append((char)(byte)(num3 >> 16)).Append((char)(byte)num3);
                    num3 = (-1119314478 ^ num) + num2;
                    stringBuilder.Append((char)(byte)num3).Append((char)(byte)(num3 >> 8)).Append((char)(byte)(num3 >> 24))
                        .Append((char)(byte)(num3 >> 16));
                    num3 = 503607457 - num - num2;
                    stringBuilder.Append((char)(byte)(num3 >> 8)).Append((char)(byte)(num3 >> 16)).Append((char)(byte)(num3 >> 24)).Append((char)(byte)num3);
                    Stream resourceStream = assembly2.GetManifestResourceStream(stringBuilder.ToString());
                    reader = new ResourceStreamReader(resourceStream);
                    // The header's first 16-bit value, masked with a constant, chooses the key
                    // layout. Non-zero is the length of one shared key read immediately. Zero is
                    // followed by a fixed per-record key length, where -1 means each record stores
                    // its own length.
                    short num4 = (short)(reader.ReadInt16Value() ^ (short)~-(-~~-~-~(1332784022 + num + num2)));
                    if (num4 == 0)
                    {
                        fixedKeyLength = (short)(reader.ReadInt16Value() ^ (short)(-~-~-~-~~-~((242102113 ^ num) - num2)));
                    }
                    else
                    {
                        sharedKey = reader.ReadBytes(num4);
                    }

                    assembly = executingAssembly;
                    // The public key token of the executing assembly, or null if it has none, is
                    // kept for a second masking pass over payloads.
                    AssemblyName assemblyName = GetAssemblyName(assembly);
                    tokenKey = GetPublicKeyToken(assemblyName);
                    // The key mixes the seed with constants and with a value stirred by the
                    // XorSequenceA enumeration. The seed is zeroed so that it contributes only
                    // once.
                    num7 = seed;
                    num7 ^= -1429150014 - num ^ num2;
                    seed = 0;
                    num7 ^= num + -1204948981 + num2;
                    int num6 = num7;
                    int num8 = -729836248 - num ^ num2 ^ num6;
                    int num10 = num8 * ((num ^ 242150622) - num2) % (num + 1360548796 + num2);
                    int num11 = num10;
                    int num12 = -1332807002 - num - num2;
                    // Each value the sequence yields is folded into num10 while num12 drifts with
                    // it. The enumerator is disposed in finally even if MoveNext throws.
                    IEnumeratorHolder<int> enumerator = ((IRangeEnumerable<int>)new Sequences.XorSequenceA(-242151817 ^ num ^ num2) { Seed = num11 }).GetEnumerator();
                    try
                    {
                        while (((IEnumeratorAccess)enumerator).MoveNext())
                        {
                            int num5 = enumerator.GetCurrent();
                            num10 ^= num5 - num12;
                            num12 -= num10 + 3 >> 8;
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            enumerator.Dispose();
                        }
                    }

                    num7 ^= -~~-~-~-~(-1954515361 - num - num2);
                    num7 += num10;
                    key = num7;
                    // state is rebuilt from constants, and is forced to a different constant when
                    // the tested option bits are clear. The comparisons against state below choose
                    // the output path.
                    state = state & (num ^ 26283771 ^ num2) ^ num + 233203981 - num2;
                    if (((int)options & ~-(-~-~-~~-~(-242151815 ^ num ^ num2))) == 0)
                    {
                        state = num + 1332851081 + num2;
                    }
                }
                else
                {
                    num7 = key;
                }

                // One particular state value returns a fixed three-character string without
                // reading any record.
                if (state == -1332763157 - num - num2)
                {
                    result2 = new string(new char[3]
                    {
                        (char)(1332807207 + num + num2), '0', (char)(-1332807207 - num ^ num2)
                    });
                    return result2;
                }

                // The record offset is the id mixed with the key and with constants, so each id
                // maps to one byte position in the resource.
                int num13 = id ^ num + 1241541442 - num2 ^ num7;
                num13 ^= (-152694263 ^ num) + num2;
                reader.GetStream().Position = num13;
                byte[] array;
                if (sharedKey != null)
                {
                    array = sharedKey;
                }
                else
                {
                    short keyLength;
                    if (fixedKeyLength == -1)
                    {
                        // A per-record key length is stored masked with its own record offset. The
                        // key bytes are then unmasked with key in little-endian rotation: byte i
                        // uses bits (i mod 4) * 8, so i = 5 uses bits 8 to 15.
                        keyLength = (short)(reader.ReadInt16Value() ^ -1332787222 - num - num2 ^ num13);
                    }
                    else
                    {
                        keyLength = fixedKeyLength;
                    }

                    if (keyLength == 0)
                    {
                        array = null;
                    }
                    else
                    {
                        array = reader.ReadBytes(keyLength);
                        for (int i = 0; i != array.Length; i = 1 + i)
                        {
                            array[i] ^= (byte)(key >> ((i & 3) << 3));
                        }
                    }
                }

                // The unmasked word carries the payload length in its low bits and flags above
                // them. One exact value instead marks a redirect record: its next four bytes,
                // reordered and mixed with the key, give the id to resolve on the next pass.
                int num14 = reader.ReadInt32Value() ^ num13 ^ ~-(-~~-~-~-~(num + 106122860 + num2)) ^ num7;
                if (num14 == (242151823 ^ num) - num2)
                {
                    byte[] array2 = reader.ReadBytes(4);
                    id = 1736141014 - num ^ num2 ^ num7;
                    id = (array2[2] | (array2[3] << 16) | (array2[0] << 8) | (array2[1] << 24)) ^ -id;
                    continue;
                }

                int num15 = state;
                int num16 = num + 234805007 - num2;
                int num17 = num14;
                int num18 = num15 - 12;
                // After masking, num14 is the payload byte count. ReadBytes returns a shorter
                // array if the stream ends first.
                num14 &= -1575374474 - num ^ num2;
                byte[] array3 = reader.ReadBytes(num14);
                byte[] array4 = tokenKey;
                // The three flag bits work as follows: flag selects one-byte characters, flag2
                // marks a compressed payload with a 4-byte size prefix, and flag3 keeps the result
                // out of the cache.
                bool flag = (num17 & (num ^ 1905331831) + num2) != 0;
                bool flag2 = (num17 & (-795936207 - num - num2)) != 0;
                bool flag3 = (num17 & (num ^ -1315893641) + num2) != 0;
                byte[] array5 = array;
                byte[] array6 = array3;
                byte[] array7 = array5;
                int num19 = 0;
                byte b2 = 0;
                ushort num20 = 0;
                byte b3 = 0;
                int num21 = 0;
                byte b4 = 0;
                uint num22 = 0;
                byte b5 = 0;
                // A 32-bit linear congruential state is seeded from key bytes 0 and 2 and a
                // length-dependent b3. Every two bytes it yields a 16-bit value; its low byte
                // masks the even index and its high byte the odd one. Each output byte also mixes
                // in key byte 1 and the previous input byte, carried in b3.
                b5 = array7[1];
                num21 = array6.Length;
                b3 = (byte)(num21 + 11 ^ (7 + b5));
                num22 = (uint)(array7[0] | ((uint)array7[2] << 8)) + ((uint)b3 << 3);
                num20 = 0;
                num19 = 0;
                while (num19 < num21)
                {
                    if ((num19 & 1) == 0)
                    {
                        num22 = num22 * (uint)(233411206 + num - num2) + (uint)((-239095886 ^ num) + num2);
                        num20 = (ushort)(num22 >> 16);
                    }

                    b2 = (byte)num20;
                    num20 >>= 8;
                    b4 = array6[num19];
                    array6[num19] = (byte)(b5 ^ b4 ^ b3 + 3 ^ b2);
                    num19++;
                    b3 = b4;
                }

                array3 = array6;
                // The condition compares (token present) with (state differs from num16). When
                // state equals num16, the pass runs exactly when a token exists. It XORs each byte
                // with token byte (index mod 8) rotated left by 3; for example, 0x81 becomes 0x0C.
                if (array4 != null != !(num16 == num15))
                {
                    for (int num23 = 0; num23 < num14; num23++)
                    {
                        byte b6 = array4[7 & num23];
                        b6 = (byte)(b6 << 3 | (b6 >> 5));
                        array3[num23] = (byte)(array3[num23] ^ b6);
                    }
                }

                int num24;
                byte[] array8;
                if (!flag2)
                {
                    array8 = array3;
                    num24 = num14;
                }
                else
                {
                    // A compressed payload starts with its expanded size, taking bytes 1, 0, 3, 2
                    // from most to least significant. Decompress starts reading after those four
                    // bytes.
                    num24 = array3[2] | (array3[0] << 16) | (array3[3] << 8) | (array3[1] << 24);
                    array8 = new byte[num24];
                    Decompress(array3, 4, array8);
                }

                // The one-byte path widens each byte to a char. Otherwise each pair of bytes forms
                // one char, low byte first.
                if (flag && num18 == num16 - 12)
                {
                    char[] array9 = new char[num24];
                    for (int j = 0; j < num24; j++)
                    {
                        array9[j] = (char)array8[j];
                    }

                    result2 = new string(array9);
                }
                else
                {
                    char[] array10 = new char[num24 / 2];
                    int k = 0;
                    int num25 = 0;
                    for (; k < num24; k += 2)
                    {
                        array10[num25++] = (char)(array8[k] | (array8[1 + k] << 8));
                    }

                    result2 = new string(array10);
                }

                // num18 is advanced by the same formula that the right-hand side applies to num16.
                // On a mismatch, the text is replaced by a computed number formatted with a
                // one-character format string.
                num18 += 233197320 + num - num2 + (3 & num18) << 5;
                if (num18 != num16 - 12 + ((num ^ 242151926 ^ num2) + (num16 - 12 & 3) << 5))
                {
                    result2 = (id + num14 ^ num + 1333743687 + num2 ^ num18 & ((num ^ 242154686) - num2)).ToString(new StringBuilder().Append((char)(byte)(-1332807207 - num ^ num2))
                        .ToString());
                }

                // When store is set and the no-cache flag is clear, the string is interned and
                // cached. Once the cache count reaches a constant-derived size, the stream is
                // closed and the key arrays are released. reader becomes null, so the next miss
                // goes through the first-use branch again.
                if (!flag3 & store)
                {
                    result2 = string.Intern(result2);
                    strings[id] = result2;
                    if (strings.Count == num + 233206800 - num2)
                    {
                        lock (strings)
                        {
                            if (reader != null)
                            {
                                reader.CloseStream();
                                reader = null;
                                sharedKey = null;
                                tokenKey = null;
                            }
                        }
                    }
                }

                return result2;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(concurrentDictionary);
                }
            }
        }
    }

    /// <summary>
    /// If GetName throws, the name is parsed from FullName instead.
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

    /// <summary>
    /// An empty token is normalised to null so that later code only has to test for null.
    /// </summary>
    private static byte[] GetPublicKeyToken(AssemblyName assemblyName)
    {
        byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
        if (publicKeyToken != null && publicKeyToken.Length == 0)
        {
            publicKeyToken = null;
        }

        return publicKeyToken;
    }

    /// <summary>
    /// Performs LZ-style expansion. A flag byte governs the next eight items, lowest bit first. A
    /// clear bit copies one literal byte. A set bit reads two bytes giving a length (top six bits
    /// of the first, plus 3) and a 10-bit distance back into the output. For example, 0x04 0x05
    /// copies 4 bytes from 5 back. Overlapping copies repeat recent bytes. A distance reaching
    /// before the output start stops early.
    /// </summary>
    private static void Decompress(byte[] source, int offset, byte[] target)
    {
        int num = 0;
        int num2 = 128;
        int num3 = 0;
        for (int length = target.Length; num < length;)
        {
            if ((num2 <<= 1) == 256)
            {
                num2 = 1;
                num3 = source[offset++];
            }

            if ((num3 & num2) != 0)
            {
                int num4 = (source[offset] >> 2) + 3;
                int num5 = ((source[offset] << 8) | source[offset + 1]) & 0x3FF;
                offset += 2;
                int num6 = num - num5;
                if (num6 < 0)
                {
                    break;
                }

                while (--num4 >= 0 && num < length)
                {
                    target[num++] = target[num6++];
                }
            }
            else
            {
                target[num++] = source[offset++];
            }
        }
    }


    private static short fixedKeyLength;
    private static int state;

    private static ConcurrentDictionary<int, string> strings;

    private static int key;

    private static int seed;

    private static byte[] tokenKey;

    private static ResourceStreamReader reader;

    private static byte[] sharedKey;

    private static ResourceCache.ResourceOptions options;

    private sealed class ResourceStreamReader
    {
        public ResourceStreamReader(Stream stream)
        {
            this.stream = stream;
            buffer = new byte[4];
        }

        public Stream GetStream()
        {
            return stream;
        }

        /// <summary>
        /// Fields are read little-endian through the 4-byte scratch buffer. Fill loops until the
        /// full count arrives and throws EndOfStreamException if the stream ends first.
        /// </summary>
        public short ReadInt16Value()
        {
            this.Fill(2);
            return (short)(buffer[0] | (buffer[1] << 8));
        }

        public int ReadInt32Value()
        {
            this.Fill(4);
            return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
        }

        private static void ThrowEndOfStream()
        {
            throw new System.IO.EndOfStreamException();
        }

        private void Fill(int count)
        {
            int num = 0;
            int num2 = 0;
            if (count == 1)
            {
                num2 = stream.ReadByte();
                if (num2 == -1)
                {
                    ThrowEndOfStream();
                }

                buffer[0] = (byte)num2;
                return;
            }

            do
            {
                num2 = stream.Read(buffer, num, count - num);
                if (num2 == 0)
                {
                    ThrowEndOfStream();
                }

                num += num2;
            } while (num < count);
        }

        /// <summary>
        /// The field is cleared before Close, so the reader no longer refers to the stream even if
        /// Close throws.
        /// </summary>
        public void CloseStream()
        {
            Stream closing = stream;
            stream = null;
            closing?.Close();

            buffer = null;
        }

        /// <summary>
        /// Unlike Fill, reaching the end of the stream returns a shorter array instead of throwing;
        /// a negative count throws ArgumentOutOfRangeException.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            if (count < 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            byte[] array = new byte[count];
            int num = 0;
            do
            {
                int num2 = stream.Read(array, num, count);
                if (num2 == 0)
                {
                    break;
                }

                num += num2;
                count -= num2;
            } while (count > 0);

            if (num != array.Length)
            {
                byte[] array2 = new byte[num];
                Buffer.BlockCopy(array, 0, array2, 0, num);
                array = array2;
            }

            return array;
        }

        private Stream stream;

        private byte[] buffer;
    }
}
