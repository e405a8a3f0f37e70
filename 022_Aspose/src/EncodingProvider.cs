/// <summary>
/// Thin wrappers over System.Text.Encoding that return the platform default encoding or look one up
/// by name or code page; lookup errors come straight from Encoding.GetEncoding.
/// </summary>
internal static class EncodingProvider {
    public static System.Text.Encoding GetDefaultEncoding() {
        return System.Text.Encoding.Default;
    }
    public static System.Text.Encoding GetEncodingByName(string name) {
        return System.Text.Encoding.GetEncoding(name);
    }
    public static System.Text.Encoding GetEncodingByCodePage(int codePage) {
        return System.Text.Encoding.GetEncoding(codePage);
    }
}
