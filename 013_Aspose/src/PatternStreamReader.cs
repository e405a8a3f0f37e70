/// <summary>
/// Resolves a font by reading its whole stream as ASCII text and taking a named group from the
/// first match of a compiled regular expression as the font name. Resolve stores the reader in
/// source, and ReadFontName sets descriptor, which Resolve then returns. The name fills both name
/// slots of a Type1 descriptor. FatalException passes through unchanged, while any other failure is
/// wrapped in LoadFailure.
/// </summary>
internal sealed class PatternStreamReader : IFormatResolver {
    private ByteReader2 source;
    private FontDescriptor descriptor;
    public PatternStreamReader() {
    }
    private static System.Text.RegularExpressions.Regex fontNamePattern = new System.Text.RegularExpressions.Regex(StringTable.d(2013338107), System.Text.RegularExpressions.RegexOptions.Compiled);
    public FontDescriptor Resolve(ByteReader2 reader) {
        try {
            source = reader;
            ReadFontName();
            return descriptor;
        } catch (FatalException) {
            throw;
        } catch (System.Exception ex) {
            throw new LoadFailure(StringTable.d(2013339765), ex);
        }
    }
    private void ReadFontName() {
        System.IO.Stream stream;
        string fontName = string.Empty;
        stream = source.SWiFd();
        try {
            stream.Position = 0L;
            byte[] data = new byte[(int)stream.Length];
            int total = 0;
            // Read may return fewer bytes than asked, so the loop repeats and stops early at the
            // end of the stream.
            while (total < data.Length) {
                int read = stream.Read(data, total, data.Length - total);
                if (read <= 0) {
                    break;
                }
                total += read;
            }
            string text = System.Text.Encoding.ASCII.GetString(data, 0, total);
            System.Text.RegularExpressions.MatchCollection matches = fontNamePattern.Matches(text);
            // With no match the font name stays empty.
            if (matches.Count > 0) {
                fontName = matches[0].Groups[StringTable.d(2013329274)].Value;
            }
            descriptor = new FontDescriptor(fontName, fontName, FontFormat.Type1, new SourceRef(source));
        } finally {
            // The stream is closed only when the bool-returning SWiFd overload on source reports
            // true.
            if (source != null && source.SWiFd()) {
                stream.Close();
            }
        }
    }
}
