/// <summary>
/// Reads a byte payload from a PdfLexer, either the one passed in or one built over a string. It
/// returns an empty array when the signature check fails, and otherwise reads the bytes and then
/// moves the lexer 2 bytes further on.
/// </summary>
internal static class ByteConverter2 {
    public static byte[] ReadAllBytes(string a) {
        // Null or empty text is rejected before any lexer is created.
        if (string.IsNullOrEmpty(a)) {
            throw new System.ArgumentException(StringTable.GetString(1522925589));
        }
        return ByteConverter2.ReadAllBytes(new PdfLexer(a));
    }

    public static byte[] ReadAllBytes(PdfLexer a) {
        if (a == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522702379));
        }
        if (!HeaderSignatureChecker.SkipSignature(a)) {
            return new byte[0];
        }
        var result = StreamByteReader.ReadAllBytes(a);
        a.Position += 2L;
        return result;
    }
}
