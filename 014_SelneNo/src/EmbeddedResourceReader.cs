/// <summary>
/// Opens manifest resource streams, with a fallback for names the standard lookup cannot resolve.
/// When the type-scoped lookup fails for a type from this assembly, FindResourceName reads an
/// encoded index resource from this assembly and decodes its records byte by byte. Each record's
/// name length and hashes are matched against the type's name and the assembly's resource names.
/// DecodeByte and the running position tie every decoded byte to its offset, so records must be
/// read strictly in order.
/// </summary>
internal static class EmbeddedResourceReader {
    private static readonly System.Reflection.Assembly ownAssembly;
    static EmbeddedResourceReader() {
        ownAssembly = typeof(EmbeddedResourceReader).Assembly;
    }
    internal static System.IO.Stream OpenResource(System.Reflection.Assembly assembly, System.Type type, string name) {
        // A null result from the standard lookup falls through to the fallback below.
        System.IO.Stream stream = assembly.GetManifestResourceStream(type, name);
        if (stream != null) {
            return stream;
        }
        if (assembly == null || type == null || name == null) {
            return stream;
        }
        // The fallback applies only to types declared in this assembly.
        if (type.Assembly != ownAssembly) {
            return stream;
        }
        string resourceName = FindResourceName(assembly, type, name);
        if (resourceName != null) {
            stream = assembly.GetManifestResourceStream(resourceName);
        }
        return stream;
    }
    private static byte DecodeByte(byte value, ref byte position, byte key) {
        // Each byte is XORed with the key and a value mixed from its position, so equal stored
        // bytes decode differently at different offsets. For example, position 5 gives 5 ^ (1 <<
        // 3) = 13. The position then advances and wraps at 256.
        value = (byte)(value ^ key ^ (position ^ (position & 1) << (2 + position & 3)));
        position = (byte)(position + 1);
        return value;
    }
    private static byte DecodeByte(int value, ref byte position, byte key) {
        return DecodeByte((byte)value, ref position, key);
    }
    /// <summary>
    /// A one-at-a-time hash over the UTF-16 little-endian bytes of the text; the final shifts
    /// spread the bits before the value is returned as a signed int.
    /// </summary>
    private static int ComputeHash(string text) {
        uint hash = 0u;
        foreach (byte item in System.Text.Encoding.Unicode.GetBytes(text)) {
            hash += item;
            hash += hash << 10;
            hash ^= hash >> 6;
        }
        hash += hash << 3;
        hash ^= hash >> 11;
        hash += hash << 15;
        return (int)hash;
    }
    private static int HashName(byte mode, string text) {
        // Mode 1 hashes the text; any other mode gives a fixed constant, so such a record matches
        // only by that constant.
        if (mode == 1) {
            return ComputeHash(text);
        }
        return 1282383;
    }
    private static string FindResourceName(System.Reflection.Assembly assembly, System.Type type, string name) {
        if (type == null || name == null) {
            return null;
        }
        byte[] buffer;
        System.IO.Stream stream = ownAssembly.GetManifestResourceStream(StringTable.GetString(1523324671));
        if (stream == null) {
            return null;
        }
        using (stream) {
            string typeName = type.FullName;
            if (typeName == null) {
                return null;
            }
            // Nested type names are cut at the first '+', so lookups use the outermost type's
            // name.
            int plusIndex = typeName.IndexOf('+');
            if (plusIndex != -1) {
                typeName = typeName.Substring(0, plusIndex);
            }
            buffer = new byte[6];
            // Five header bytes go into indexes 1 to 5 and are mixed into the one-byte key; index
            // 0 stays unused.
            stream.Read(buffer, 1, 5);
            byte key = (byte)((buffer[1] | 18 ^ buffer[3] + buffer[2]) + (buffer[2] >> 3) | (buffer[5] << 2) + (buffer[3] ^ 56) | buffer[1] & -4 ^ buffer[4] << 7);
            string[] names = GetResourceNames(assembly);
            if (names == null || names.Length == 0) {
                return null;
            }
            // Record decoding starts at position 5, just past the five header bytes.
            byte position = 5;
            while (true) {
                byte low = DecodeByte(stream.ReadByte(), ref position, key);
                byte high = DecodeByte(stream.ReadByte(), ref position, key);
                // Each record starts with a little-endian 16-bit length and a kind byte. Kind 2
                // ends the list, and the length includes the kind byte, hence the decrement.
                short length = (short)(low | high << 8);
                byte kind = DecodeByte(stream.ReadByte(), ref position, key);
                if (kind == 2) {
                    break;
                }
                length--;
                // Kind 1 bodies are decoded into the buffer from index 3 so the field offsets
                // below line up. Other kinds are skipped, with position advanced by the skipped
                // length to keep the decoder in step.
                if (kind == 1) {
                    int end = length + 3;
                    buffer = new byte[end];
                    stream.Read(buffer, 3, length);
                    for (short i = 3; i != end; i++) {
                        buffer[i] = DecodeByte(buffer[i], ref position, key);
                    }
                } else {
                    stream.Seek(length, System.IO.SeekOrigin.Current);
                    position = (byte)(position + length);
                }
                if (kind == 1) {
                    // Fields sit at scattered offsets, low byte first: name length in 15 and 13,
                    // type hash in 16, 8, 12 and 14, prefix length in 3 and 4, prefix hash in 5,
                    // 7, 9 and 11.
                    int nameLength = buffer[15] | buffer[13] << 8;
                    if (typeName.Length == nameLength) {
                        byte typeHashMode = buffer[10];
                        int typeHash = HashName(typeHashMode, typeName);
                        int expectedTypeHash = buffer[16] | buffer[8] << 8 | buffer[12] << 16 | buffer[14] << 24;
                        if (typeHash == expectedTypeHash) {
                            int prefixLength = buffer[3] | buffer[4] << 8;
                            byte prefixHashMode = buffer[6];
                            int expectedPrefixHash = buffer[5] | buffer[7] << 8 | buffer[9] << 16 | buffer[11] << 24;
                            foreach (string candidate in names) {
                                // A candidate must be exactly prefix, '.', then name. With prefix
                                // length 6 and name "a.png", that means a dot at index 6 and 12
                                // characters in all.
                                if (candidate.Length > prefixLength && candidate[prefixLength] == '.' && candidate.EndsWith(name, System.StringComparison.InvariantCulture)) {
                                    string prefix = candidate.Substring(0, prefixLength);
                                    int prefixHash = HashName(prefixHashMode, prefix);
                                    if (prefixHash == expectedPrefixHash && candidate.Length == prefixLength + 1 + name.Length) {
                                        return candidate;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when the end record arrives without any match.
            return null;
        }
    }
    internal static string[] GetResourceNames(System.Reflection.Assembly assembly) {
        string[] names = assembly.GetManifestResourceNames();
        return names;
    }
}
