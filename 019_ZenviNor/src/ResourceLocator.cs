/*
 * Opens manifest resource streams. If the plain lookup by type and name fails and the type belongs
 * to this assembly, the real resource name is resolved through an index resource in this assembly.
 * That index is a run of records decoded byte by byte with a rolling key. A record whose stored
 * type-name length and hash match the requested type supplies a prefix length and prefix hash,
 * which are checked against the assembly's resource names. For this assembly, the name list is
 * extended with extra entries taken from a fixed string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Contains methods for working with embedded resources.
/// </summary>
internal static class ResourceLocator
{
    private static readonly Assembly ownAssembly;

    static ResourceLocator()
    {
        ownAssembly = typeof(ResourceLocator).Assembly;
    }

    /// <summary>
    /// Gets the manifest resource stream for a specified type.
    /// </summary>
    /// <returns>A <see cref="T:System.IO.Stream"/> or <c>null</c>.</returns>
    /// <param name="assembly">The assembly, containing the desired resource.</param>
    /// <param name="type">A <see cref="T:System.Type"/> whose namespace is used to scope the manifest resource name.</param>
    /// <param name="name">The case-sensitive name of the manifest resource being requested.</param>
    internal static Stream GetManifestStream(Assembly assembly, Type type, string name)
    {
        Stream stream = assembly.GetManifestResourceStream(type, name);
        if (stream != null)
            return stream;

        if (assembly == null || type == null || name == null)
            return stream;

        // Only types from this assembly go through the index search; any other type keeps the
        // failed plain result.
        if (type.Assembly != ownAssembly)
            return stream;

        var resourceName = FindResourceName(assembly, type, name);
        if (resourceName != null)
        {
            stream = assembly.GetManifestResourceStream(resourceName);
        }
        return stream;
    }

    private static byte DecodeByte(byte value, ref byte key, byte seed)
    {
        // XORs the byte with the seed and a mask derived from the key, then advances the key. With
        // key 5 the mask is 5 ^ (1 << 3) = 13. Because every consumed byte moves the key on,
        // skipped bytes must also advance it.
        value = (byte)(value ^ seed ^ (key ^ (key & 1) << ((2 + key) & 3)));
        key += 1;
        return value;
    }

    /// <summary>
    /// Takes ReadByte's int result; a -1 end marker casts to 255.
    /// </summary>
    private static byte DecodeByte(int value, ref byte key, byte seed)
    {
        return DecodeByte((byte)value, ref key, seed);
    }

    private static int ComputeHash(string text)
    {
        // Hashes the UTF-16LE bytes of the text with add, shift and xor mixing per byte, followed
        // by three final mixing steps; uint arithmetic wraps silently.
        uint hash = 0;
        foreach (byte bp in Encoding.Unicode.GetBytes(text))
        {
            hash += bp;
            hash += hash << 10;
            hash ^= hash >> 6;
        }
        hash += hash << 3;
        hash ^= hash >> 11;
        hash += hash << 15;
        return (int)hash;
    }

    private static int ComputeHash(byte kind, string text)
    {
        switch (kind)
        {
            case 1:
                return ComputeHash(text);
            // For any kind other than 1, the text is ignored and a fixed constant is returned, so
            // such a record matches only if its stored hash equals that constant.
            default:
                return 1282383;
        }
    }

    private static string FindResourceName(Assembly assembly, Type type, string name)
    {
        if (type == null || name == null)
            return null;

        var indexStream = ownAssembly.GetManifestResourceStream(@"+TbkIghMXzhwhOYVCBCMVGjtjJYsfpDXlZzWYBkTOjyeFMVfjIhkVKqyeNCRfTCYaDKjyQUHUCPPeWcAYxBNlypgIpxIMCZIsENmzgXBsWvdECAavyWXMAlhvFYrLmRHOjGMkIoONJQdizSysvwskUEldIaSphekjVpdopfuocwvhFApptbyoJiTZKpypdRjQxHdqMguybgsOmLhmEYCCSBmsrnRGuFgGrhEKQqfMmDIKSrEPElIBJUbTZvUQbcYrBVJTcVrOQbZxOgvvyRTxgeMMHmbEZsPZddiUzJEjlAMmSENSXtdqzzPopJFcucGZUPJwENrgNHMQpRJmdYVhJRNAXreYcRdnKnpRjFwUZapNdTuBMfbAhcpCOzKBqoYFzDsimjVQorGrzIWra");
        if (indexStream == null)
            return null;

        using (indexStream)
        {
            var typeName = type.FullName;
            if (typeName == null)
                return null;

            // For a nested type, only the outermost type name before '+' is matched.
            int plusIndex = typeName.IndexOf('+');
            if (plusIndex != -1)
            {
                typeName = typeName.Substring(0, plusIndex);
            }

            var record = new byte[6];

            // Five header bytes go into record[1..5], and the seed is derived from them.
            indexStream.Read(record, 1, 5);
            var seed = (byte)((record[1] | 18 ^ record[3] + record[2]) + (record[2] >> 3) | (record[5] << 2) + (record[3] ^ 56) | (record[1] & -4) ^ record[4] << 7);
            var resourceNames = GetResourceNames(assembly);
            if (resourceNames == null || resourceNames.Length == 0)
                return null;

            // Each record is two length bytes (low byte first), then a kind byte; kind 2 ends the
            // index.
            byte key = 5;
            while (true)
            {
                byte low = DecodeByte(indexStream.ReadByte(), ref key, seed);
                byte high = DecodeByte(indexStream.ReadByte(), ref key, seed);
                short length = (short)(low | high << 8);
                byte kind = DecodeByte(indexStream.ReadByte(), ref key, seed);
                if (kind == 2)
                    break;

                // The stored length counts the kind byte, which has already been read.
                length--;
                if (kind == 1)
                {
                    // Kind 1 payloads are placed from index 3 so that the fixed field offsets used
                    // below line up.
                    int end = length + 3;
                    record = new byte[end];
                    indexStream.Read(record, 3, length);
                    for (short position = 3; position != end; position++)
                    {
                        record[position] = DecodeByte(record[position], ref key, seed);
                    }
                }
                else
                {
                    indexStream.Seek(length, SeekOrigin.Current);
                    // A skipped record still advances the key by its length, keeping decoding in
                    // step with the stream.
                    key = (byte)(key + length);
                }

                if (kind == 1)
                {
                    // Payload field layout: type-name length at 15 and 13, type hash kind at 10,
                    // type hash at 16, 8, 12 and 14, prefix length at 3 and 4, prefix hash kind at
                    // 6, prefix hash at 5, 7, 9 and 11.
                    int typeNameLength = record[15] | record[13] << 8;
                    if (typeName.Length == typeNameLength)
                    {
                        int typeHash = ComputeHash(record[10], typeName);
                        int expectedTypeHash = record[16] | record[8] << 8 | record[12] << 16 | record[14] << 24;
                        if (typeHash == expectedTypeHash)
                        {
                            int prefixLength = record[3] | record[4] << 8;
                            byte prefixHashKind = record[6];
                            int expectedPrefixHash = record[5] | record[7] << 8 | record[9] << 16 | record[11] << 24;
                            foreach (string candidate in resourceNames)
                            {
                                if (candidate.Length > prefixLength && candidate[prefixLength] == '.' && candidate.EndsWith(name, StringComparison.InvariantCulture))
                                {
                                    string prefix = candidate.Substring(0, prefixLength);
                                    int prefixHash = ComputeHash(prefixHashKind, prefix);
                                    // The length test accepts only prefix + '.' + name exactly,
                                    // with nothing between the prefix and the requested name.
                                    if (prefixHash == expectedPrefixHash && candidate.Length == prefixLength + 1 + name.Length)
                                    {
                                        return candidate;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The loop leaves only on a kind 2 record, so reaching this line means no record
            // matched.
            return null;
        }
    }

    private static string[] CollectResourceNames(Assembly assembly)
    {
        int index;
        var names = assembly.GetManifestResourceNames();
        // Other assemblies get only their real resource names.
        if (assembly != ownAssembly)
            return names;

        // Entries separated by '|' are appended to this assembly's resource names before
        // candidates are searched.
        var extraNamesText = @"P{+OpIVbPnuLhmoltzNzCWMolMyMlX}|Vftr7wAHJWXHJUqYrQEg+KM4a|vfTF20h-xrKnkpy3ClQmDCPns7DS61KFKR6bMCGsb28qyVJP|Cn3uHSMOhAVFA=";
        var extraNames = extraNamesText.Split(new char[] { '|' });
        var namesCount = names.Length;
        var extraCount = extraNames.Length;
        Array.Resize(ref names, namesCount + extraCount);
        for (index = 0; index != extraCount; index++)
        {
            names[namesCount + index] = extraNames[index];
        }
        return names;
    }

    internal static string[] GetResourceNames(Assembly assembly)
    {
        return CollectResourceNames(assembly);
    }
}
