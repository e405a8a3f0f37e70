/// <summary>
/// BOM is U+FEFF. FILLER is the single character U+3F3F, so Trim treats it as one character to
/// strip.
/// </summary>
internal static class ByteOrderMarkHelper
{
    public static readonly string BOM = char.ConvertFromUtf32(0xFEFF);
    public static readonly string FILLER = char.ConvertFromUtf32(0x3F3F);
    public static readonly string BOM_PATH = string.Concat(BOM, @"c:\no_path");

    /// <summary>
    /// Null or empty input falls back to BOM_PATH, so the result always starts with BOM and is
    /// never empty.
    /// </summary>
    public static string EnsureBomPrefix(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            path = BOM_PATH;
        }

        if (path[0].ToString() != BOM)
            path = BOM + path;

        return path;
    }

    /// <summary>
    /// Trims the leading filler characters and ensures the byte order mark prefix.
    /// </summary>
    /// <returns>Fixed path</returns>
    public static string NormalizeBomPrefix(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            path = BOM;
        }

        if (path[0].ToString() == FILLER)
            path = path.Trim(FILLER.ToCharArray());

        if (path.Length == 0 || path[0].ToString() != BOM)
            path = BOM + path;

        return path;
    }
}
