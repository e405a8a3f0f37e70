/// <summary>
/// Converts between code points and single bytes through one two-way table that the static
/// constructor builds before any member runs. Printable ASCII, and 0xA1 to 0xFF except 0xAD, map to
/// themselves, and a fixed list of higher code points maps into 0x80 to 0x9F. The conversion
/// helpers turn anything unmapped into 0x3F in either direction, while WriteRange drops it.
/// </summary>
internal sealed class Windows1252Codec : WriterBase {
    /// <summary>
    /// Lookups return int.MinValue for an absent entry: GetValue looks up by code point and GetKey
    /// by byte.
    /// </summary>
    private static CharMap2 map;
    static Windows1252Codec() {
        BuildMap();
    }
    public Windows1252Codec() {
    }
    internal static int GetFirstCode() {
        return 0x20;
    }
    internal static int GetLastCode() {
        return 0xFF;
    }
    public override void WriteDocumentHeader(IBinaryWriter writer) {
        writer.WriteStringEntry(StringTable2.Lookup(-2076952563), StringTable2.Lookup(-2076952354));
    }
    public override void WriteStart(Output output) {
        output.BeginEncoding();
    }
    public override void WriteEnd(Output output) {
        output.EndEncoding();
    }
    public override void WriteRange(int options, int code, Output output) {
        // Unmapped codes are skipped, so nothing is written for them.
        if (!IsMappableCode(code)) {
            return;
        }

        output.WriteByte(ToByteCode(code));
    }
    internal static bool IsMappableCode(int code) {
        return map.GetValue(code) != int.MinValue;
    }
    internal static bool IsMappableByte(byte code) {
        return map.GetKey(code) != int.MinValue;
    }
    /// <summary>
    /// Null is not mappable, but an empty string is, since no code point fails.
    /// </summary>
    internal static bool IsMappableText(string text) {
        if (text == null) {
            return false;
        }

        using (System.Collections.Generic.IEnumerator<int> enumerator = new CodePointEnumerator(text).GetEnumerator()) {
            while (enumerator.MoveNext()) {
                if (!IsMappableCode(enumerator.Current)) {
                    return false;
                }
            }
        }
        return true;
    }
    internal static byte ToByteCode(int code) {
        int value = map.GetValue(code);
        if (value == int.MinValue) {
            // For example, 0x41 maps to 0x41, while 0x7F has no entry and becomes 0x3F.
            return 0x3F;
        }

        return (byte)value;
    }
    /// <summary>
    /// Produces one byte per code point, so the result is as long as the code-point count.
    /// </summary>
    internal static byte[] EncodeText(string text) {
        ByteBuffer output = ByteBuffer.Create();
        using (System.Collections.Generic.IEnumerator<int> enumerator = new CodePointEnumerator(text).GetEnumerator()) {
            while (enumerator.MoveNext()) {
                int num = enumerator.Current;
                output.Append(ToByteCode(num));
            }
        }
        return output.ToArray();
    }
    internal static int ToCharCode(byte code) {
        int value = map.GetKey(code);
        if (value == int.MinValue) {
            // Bytes with no entry also come back as 0x3F, such as 0x81, 0x8D, 0x8F, 0x90, 0x9D,
            // 0xA0, 0xAD and everything below 0x20.
            return 0x3F;
        }

        return value;
    }
    private static void BuildMap() {
        map = new CharMap2();
        for (int i = 0x20; i <= 0x7E; i++) {
            map.Put(i, (int)(byte)i);
        }

        for (int i = 0xA1; i <= 0xFF; i++) {
            if (i != 0xAD) {
                map.Put(i, (int)(byte)i);
            }
        }

        map.Put(0x20AC, 0x80);
        map.Put(0x201A, 0x82);
        map.Put(0x0192, 0x83);
        map.Put(0x201E, 0x84);
        map.Put(0x2026, 0x85);
        map.Put(0x2020, 0x86);
        map.Put(0x2021, 0x87);
        map.Put(0x2C6, 0x88);
        map.Put(0x2030, 0x89);
        map.Put(0x0160, 0x8A);
        map.Put(0x2039, 0x8B);
        map.Put(0x0152, 0x8C);
        map.Put(0x017D, 0x8E);
        map.Put(0x2018, 0x91);
        map.Put(0x2019, 0x92);
        map.Put(0x201C, 0x93);
        map.Put(0x201D, 0x94);
        map.Put(0x2022, 0x95);
        map.Put(0x2013, 0x96);
        map.Put(0x2014, 0x97);
        map.Put(0x2DC, 0x98);
        map.Put(0x2122, 0x99);
        map.Put(0x0161, 0x9A);
        map.Put(0x203A, 0x9B);
        map.Put(0x0153, 0x9C);
        map.Put(0x017E, 0x9E);
        map.Put(0x0178, 0x9F);
    }
}
