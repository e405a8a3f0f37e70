/// <summary>
/// Picks the encoding for a stream. A given encoding is used as is; otherwise the stream's format
/// is detected and its encoding taken. In both cases a few web names listed in the string table are
/// then swapped for other encodings.
/// </summary>
internal static class EncodingResolver
{
    internal static System.Text.Encoding DetectEncoding(System.Text.Encoding encoding, System.IO.Stream stream)
    {
        if (encoding == null) {
            InputSource source = new InputSource(stream, (System.Text.Encoding)null);
            ZenbeMex.FileFormatInfo info;
            try {
                info = FormatDetector.Detect(source);
            } finally {
                // The input source is closed even when detection throws.
                source.Close();
            }
            encoding = info.Encoding;
        }
        encoding = NormalizeEncoding(encoding);
        return encoding;
    }

    private static System.Text.Encoding NormalizeEncoding(System.Text.Encoding encoding)
    {
        string webName = encoding.WebName;
        if (webName == StringTable.Get(1247582990) || webName == StringTable.Get(1247146176)) {
            return System.Text.Encoding.GetEncoding(StringTable.Get(1247037511));
        }
        if (webName == StringTable.Get(1247146075)) {
            return System.Text.Encoding.GetEncoding(StringTable.Get(1247039387));
        }
        return encoding;
    }
}
