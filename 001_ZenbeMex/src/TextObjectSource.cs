/// <summary>
/// Reads text at construction from a stream, or else from a file path, and parses it with
/// TextParser. ParseOptions.Default is used when options are null. GetObject returns that result.
/// </summary>
internal sealed class TextObjectSource : IObjectSource {
    private readonly object value;
    public TextObjectSource(string path, ParseOptions options) {
        value = Load(path, null, options);
    }
    public TextObjectSource(System.IO.Stream stream, ParseOptions options) {
        value = Load(null, stream, options);
    }
    public object GetObject() {
        return value;
    }
    private static object Load(string path, System.IO.Stream stream, ParseOptions options) {
        if (options == null) {
            options = ParseOptions.Default;
        }
        string text = ReadText(path, stream);
        TextParser parser = new TextParser();
        return parser.Parse(text, options);
    }
    private static string ReadText(string path, System.IO.Stream stream) {
        // The stream takes precedence over the path. The reader is not disposed, so the stream is
        // left for the caller to close.
        if (stream != null) {
            return new System.IO.StreamReader(stream).ReadToEnd();
        }
        return System.IO.File.ReadAllText(path);
    }
}
