/// <summary>
/// Decodes Ascii85 text into bytes by reading each group of five characters from '!' to 'u' as a
/// base-85 number (character minus 33, most significant digit first) and writing it as four
/// big-endian bytes. A 'z' at the start of a group writes four zero bytes. A final group of 2 to 4
/// characters is padded with digit 84 and gives one byte fewer than its length, so 3 characters
/// give 2 bytes. Null input, a single leftover character, whitespace or any other character outside
/// that range, and a group whose value passes uint range all throw.
/// </summary>
internal static class Ascii85Decoder {
    public static byte[] Decode(string text) {
        if (text == null) { throw new System.Exception(); }
        using (System.IO.MemoryStream output = new System.IO.MemoryStream(text.Length * 4 / 5)) {
            int count = 0;
            uint tuple = 0u;
            foreach (char c in text) {
                if (c == 'z' && count == 0) { WriteTuple(output, tuple, 0); }
                else {
                    if (c < '!' || c > 'u') throw new System.Exception();
                    tuple = checked(tuple + (uint)((long)PowersOf85[count] * (c - 33))); ++count;
                    if (count == 5) { WriteTuple(output, tuple, 0); count = 0; tuple = 0u; }
                }
            }
            if (count == 1) throw new System.Exception();
            if (count > 1) { for (int padIndex = count; padIndex < 5; ++padIndex) { tuple = checked(tuple + 84u * PowersOf85[padIndex]); } WriteTuple(output, tuple, 5 - count); }
            return output.ToArray();
        }
    }
    private static void WriteTuple(System.IO.Stream output, uint tuple, int padding) {
        output.WriteByte((byte)(tuple >> 24)); if (padding == 3) { return; }
        output.WriteByte((byte)(tuple >> 16)); if (padding == 2) { return; }
        output.WriteByte((byte)(tuple >> 8)); if (padding == 1) { return; }
        output.WriteByte((byte)tuple);
    }
    private static readonly uint[] PowersOf85 = new uint[] { 52200625u, 614125u, 7225u, 85u, 1u };
}
