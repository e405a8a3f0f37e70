/// <summary>
/// Keeps the byte order mark and a second fixed marker character, and repairs the start of strings
/// with them. EnsureBomPrefix prepends the mark when it is missing and turns null or empty input
/// into the mark plus a space. NormalizeBom first strips the second marker from both ends when the
/// string begins with it, then prepends the mark when missing.
/// </summary>
static class ByteOrderMarks
{
    public static readonly string Bom = char.ConvertFromUtf32(65279);

    public static readonly string CorruptedBom = char.ConvertFromUtf32(16191);
    public static readonly string BomPrefix = Bom + " ";
    public static string EnsureBomPrefix(string asciiEncodedString)
    {
        if (string.IsNullOrEmpty(asciiEncodedString))
        {
            asciiEncodedString = BomPrefix;
        }

        if (asciiEncodedString[0].ToString() != ByteOrderMarks.Bom)
        {
            asciiEncodedString = ByteOrderMarks.Bom + asciiEncodedString;
        }

        return asciiEncodedString;
    }

    public static string NormalizeBom(string unicodeEncodedString)
    {
        if (string.IsNullOrEmpty(unicodeEncodedString))
        {
            unicodeEncodedString = ByteOrderMarks.Bom;
        }

        if (unicodeEncodedString[0].ToString() == ByteOrderMarks.CorruptedBom)
        {
            unicodeEncodedString = unicodeEncodedString.Trim(ByteOrderMarks.CorruptedBom.ToCharArray());
        }

        // The length test stops the indexer from throwing when trimming has emptied the string.
        if (unicodeEncodedString.Length == 0 || unicodeEncodedString[0].ToString() != ByteOrderMarks.Bom)
        {
            unicodeEncodedString = ByteOrderMarks.Bom + unicodeEncodedString;
        }

        return unicodeEncodedString;
    }
}
