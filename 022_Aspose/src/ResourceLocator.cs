/*
 * Opens manifest resource streams, first by the given type and name. When that fails for a type
 * from this assembly, it searches an index resource for the real name. The index bytes are
 * XOR-decoded with a rolling key. Index entries are matched by the type name's length and hash,
 * where a nested type uses its outer type's name. A candidate resource must then have a prefix
 * whose hash matches and end with the requested name. The index stream is disposed on every exit
 * path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

internal static class ResourceLocator
{
    private static readonly Assembly OwnAssembly;

    static ResourceLocator()
    {
        OwnAssembly = typeof(ResourceLocator).Assembly;
    }

    internal static global::System.IO.Stream OpenManifestResource(Assembly assm, Type type, string resource)
    {
        global::System.IO.Stream manifestResourceStream = assm.GetManifestResourceStream(type, resource);
        if (manifestResourceStream != null)
        {
            return manifestResourceStream;
        }
        if (assm == null || type == null || resource == null)
        {
            return manifestResourceStream;
        }
        // Types from other assemblies get only the direct lookup.
        if (type.Assembly != OwnAssembly)
        {
            return manifestResourceStream;
        }
        string text = FindResourceName(assm, type, resource);
        if (text != null)
        {
            manifestResourceStream = assm.GetManifestResourceStream(text);
        }
        return manifestResourceStream;
    }

    /// <summary>
    /// Each byte is XORed with xorkey and with a mask derived from the rolling key, and the key
    /// then advances, so the same byte decodes differently at different positions. For example, key
    /// 5 gives (5&amp;1)&lt;&lt;3 = 8, so the mask is 5^8 = 13 and the key becomes 6. Byte
    /// arithmetic wraps from 255 to 0.
    /// </summary>
    private static byte DecryptByte(byte cipher, ref byte currentKey, byte xorkey)
    {
        cipher = (byte)(cipher ^ xorkey ^ (currentKey ^ ((currentKey & 1) << ((2 + currentKey) & 3))));
        currentKey++;
        return cipher;
    }

    /// <summary>
    /// The cast keeps the low 8 bits, so ReadByte's −1 at end of stream becomes 255.
    /// </summary>
    private static byte DecryptByte(int cipher, ref byte currentKey, byte xorkey)
    {
        return DecryptByte((byte)cipher, ref currentKey, xorkey);
    }

    /// <summary>
    /// Hashes the UTF-16 little-endian bytes of the string with per-byte add, shift and xor mixing
    /// and a final three-step mix. All arithmetic is uint and wraps.
    /// </summary>
    private static int ComputeHash(string str)
    {
        uint num = 0u;
        byte[] bytes = Encoding.Unicode.GetBytes(str);
        foreach (byte b in bytes)
        {
            num += b;
            num += num << 10;
            num ^= num >> 6;
        }
        num += num << 3;
        num ^= num >> 11;
        num += num << 15;
        return (int)num;
    }

    /// <summary>
    /// Only hash type 1 hashes the text. Any other type yields the same constant, so it matches
    /// only a stored hash equal to that constant.
    /// </summary>
    private static int ComputeHash(byte hashType, string str)
    {
        if (hashType == 1)
        {
            return ComputeHash(str);
        }
        return 1282383;
    }

    private static string FindResourceName(Assembly assm, Type type, string resource)
    {
        if (type == null || resource == null)
        {
            return null;
        }
        global::System.IO.Stream manifestResourceStream = OwnAssembly.GetManifestResourceStream(StringTable.DecodeString(2109269615));
        if (manifestResourceStream == null)
        {
            return null;
        }
        try
        {
            string fullName = type.FullName;
            if (fullName == null)
            {
                return null;
            }
            // For a nested type, only the text before '+' (the outer type's name) is matched.
            int num = fullName.IndexOf('+');
            if (num != -1)
            {
                fullName = fullName.Substring(0, num);
            }
            byte[] array = new byte[6];
            // The five header bytes land at indices 1–5 and are folded into the single xor key
            // used for the rest of the stream.
            manifestResourceStream.Read(array, 1, 5);
            byte b = (byte)(((array[1] | (0x12 ^ (array[3] + array[2]))) + (array[2] >> 3)) | ((array[5] << 2) + (array[3] ^ 0x38)) | ((array[1] & -4) ^ (array[4] << 7)));
            string[] array2 = GetResourceNames(assm);
            if (array2 == null || array2.Length == 0)
            {
                return null;
            }
            // The rolling key starts at 5 and advances once per decoded or skipped byte.
            byte currentKey = 5;
            while (true)
            {
                // Each entry starts with a little-endian 16-bit length and a kind byte. Kind 2
                // marks the end of the index.
                byte b2 = DecryptByte(manifestResourceStream.ReadByte(), ref currentKey, b);
                byte b3 = DecryptByte(manifestResourceStream.ReadByte(), ref currentKey, b);
                short num2 = (short)(b2 | (b3 << 8));
                byte b4 = DecryptByte(manifestResourceStream.ReadByte(), ref currentKey, b);
                if (b4 == 2)
                {
                    break;
                }
                // The stored length includes the kind byte, so the payload is one byte shorter.
                num2 -= 1;
                // Kind 1 payloads are placed from index 3 so that the fixed field positions read
                // below line up.
                if (b4 == 1)
                {
                    int num3 = num2 + 3;
                    array = new byte[num3];
                    manifestResourceStream.Read(array, 3, num2);
                    for (short num4 = 3; num4 < num3; num4++)
                    {
                        array[num4] = DecryptByte(array[num4], ref currentKey, b);
                    }
                }
                else
                {
                    // Skipped entries still advance the key by their length, so the bytes after
                    // them decode with the right key.
                    manifestResourceStream.Seek(num2, SeekOrigin.Current);
                    currentKey = (byte)(currentKey + num2);
                }
                if (b4 != 1)
                {
                    continue;
                }
                // The name length from bytes 15 (low) and 13 (high) rejects most entries before
                // any hashing.
                int num5 = array[15] | (array[13] << 8);
                if (fullName.Length != num5)
                {
                    continue;
                }
                byte b5 = array[10];
                int num6 = ComputeHash(b5, fullName);
                // The stored name hash is assembled from bytes 16, 8, 12 and 14, from low to high.
                int num7 = array[16] | (array[8] << 8) | (array[12] << 16) | (array[14] << 24);
                if (num6 != num7)
                {
                    continue;
                }
                // The prefix length, the prefix hash type and the 32-bit prefix hash from bytes 5,
                // 7, 9 and 11 describe the resource name to find.
                int num8 = array[3] | (array[4] << 8);
                byte b6 = array[6];
                int num9 = array[5] | (array[7] << 8) | (array[9] << 16) | (array[11] << 24);
                foreach (string text in array2)
                {
                    // A candidate needs a '.' right after the prefix and must end with the
                    // requested name.
                    if (text.Length <= num8 || text[num8] != '.' || !text.EndsWith(resource, StringComparison.InvariantCulture))
                    {
                        continue;
                    }
                    string value = text.Substring(0, num8);
                    int num10 = ComputeHash(b6, value);
                    // The exact-length check requires the name to be prefix, dot and resource with
                    // nothing between. For example, prefix length 4 and "x.png" require length 10.
                    if (num10 == num9 && text.Length == num8 + 1 + resource.Length)
                    {
                        return text;
                    }
                }
            }
            // Reached only after the end-of-index marker without a match.
            return null;
        }
        finally
        {
            if (manifestResourceStream != null)
            {
                manifestResourceStream.Dispose();
            }
        }
    }

    internal static string[] GetResourceNames(Assembly assm)
    {
        string[] manifestResourceNames = assm.GetManifestResourceNames();
        return manifestResourceNames;
    }
}
