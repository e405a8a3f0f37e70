/// <summary>
/// Parses a URI string that starts with a recognised prefix into a byte payload, a charset name and
/// a media-type string, and can return that payload re-encoded as UTF-8. Parse trims the input and
/// takes the header between index 5 and the first comma. It splits the header on semicolons,
/// reading the first part as the media type and later parts as a base64 flag or a charset
/// parameter. It then hands the text after the comma to FromBase64 or FromText. Null means the
/// input was null or lacked the prefix, while the shared Empty instance stands for every rejected
/// or empty payload.
/// </summary>
internal sealed class DataUri
{
    private readonly byte[] data;
    private readonly string charset;
    private readonly string mimeType;

    private DataUri(byte[] data, string charset, string mimeType)
    {
        this.data = data;
        this.charset = charset;
        this.mimeType = mimeType;
    }

    /// <summary>
    /// One shared instance serves as the result for every rejected or empty case, so callers can't
    /// tell those cases apart.
    /// </summary>
    private static readonly DataUri Empty = new DataUri(new byte[0], string.Empty, string.Empty);

    /// <summary>
    /// Gets the data value.
    /// </summary>
    internal byte[] GetData()
    {
        // Returns the stored array itself, so writes by a caller change this instance and, for
        // Empty, every empty result.
        return data;
    }

    /// <summary>
    /// Gets the charset name.
    /// </summary>
    internal string GetCharset()
    {
        return charset;
    }

    /// <summary>
    /// Gets the media type.
    /// </summary>
    internal string GetMimeType()
    {
        return mimeType;
    }

    /// <summary>
    /// Returns the data, converted to UTF-8 when a charset is specified.
    /// </summary>
    internal byte[] GetUtf8Data()
    {
        byte[] srcData = GetData();
        if (StringHelper.dwlf(GetCharset()))
        {
            // An unknown name gives null from TryGetEncoding and the bytes come back unconverted;
            // a UTF-8 charset also skips the conversion.
            System.Text.Encoding charsetEncoding = TryGetEncoding(GetCharset());
            if (charsetEncoding != null && !charsetEncoding.Equals(System.Text.Encoding.UTF8))
                srcData = System.Text.Encoding.Convert(charsetEncoding, System.Text.Encoding.UTF8, srcData);
        }

        return srcData;
    }

    internal static DataUri Parse(string uri)
    {
        if (uri == null)
            return null;

        uri = uri.Trim();
        if (!uri.StartsWith(StringTable.cgza(1247678124), System.StringComparison.OrdinalIgnoreCase))
            return null;

        // The search starts at index 5, so a comma among the first five characters is ignored; a
        // URI with no later comma yields Empty.
        int pos = uri.IndexOf(',', 5);
        if (pos < 0)
            return Empty;

        string data = uri.Substring(pos + 1);
        if (data.Length == 0)
            return Empty;

        data = UrlHelper.dnio(data);
        string header = uri.Substring(5, pos - 5);

        string[] parts = header.Split(new char[] { ';' });
        string charset = string.Empty;
        string id = string.Empty;
        bool isBase64 = false;

        // The media type is kept only when the first part contains the looked-up marker text;
        // otherwise it stays empty.
        if (parts.Length > 0 && parts[0].Contains(StringTable.cgza(1247108831)))
            id = parts[0];

        // Starts at 1 because part 0 is the media type.
        for (int i = 1; i < parts.Length; i++)
        {
            string part = parts[i];
            if (string.Equals(part.Trim(), StringTable.cgza(1247037897), System.StringComparison.OrdinalIgnoreCase))
            {
                isBase64 = true;
            }
            else
            {
                int eqIndex = part.IndexOf('=');
                if (eqIndex >= 0)
                {
                    // A non-empty name with '=' as its last character rejects the whole URI, as in
                    // "name="; a bare "=" passes because eqIndex is then 0.
                    if (eqIndex > 0 && eqIndex == part.Length - 1)
                        return Empty;

                    // Only the first matching parameter sets the charset, unless its decoded value
                    // is empty.
                    if (charset == string.Empty)
                    {
                        if (UrlHelper.dnio(part.Substring(0, eqIndex)).ToLowerInvariant() == StringTable.cgza(1247592992))
                        {
                            charset = part.Substring(eqIndex + 1);
                            charset = UrlHelper.dnio(charset);
                            charset = charset.ToLowerInvariant();
                        }
                    }
                }
            }
        }

        if (!isBase64)
            return FromText(data, charset, id);

        return FromBase64(data, charset, id);
    }

    private static DataUri FromBase64(string text, string charset, string mimeType)
    {
        byte[] data = StringHelper.dwlz(text);
        if (data.Length == 0)
            return Empty;

        return new DataUri(data, charset, mimeType);
    }

    private static DataUri FromText(string text, string charset, string mimeType)
    {
        // One byte per character, so each character must fit in 0–255.
        byte[] data = new byte[text.Length];
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c > 255)
            {
                // The only character above 255 accepted is U+E00B, stored as 0x0B; for example "é"
                // (0xE9) becomes byte 0xE9, but "€" (0x20AC) makes the whole result Empty.
                if (c != '\uE00B')
                    return Empty;
                c = '\x0B';
            }

            data[i] = (byte)c;
        }

        return new DataUri(data, charset, mimeType);
    }

    private static System.Text.Encoding TryGetEncoding(string name)
    {
        try
        {
            // Encoding.GetEncoding throws ArgumentException for an unknown name, which becomes
            // null here.
            return System.Text.Encoding.GetEncoding(name);
        }
        catch (System.ArgumentException)
        {
            return null;
        }
    }
}
