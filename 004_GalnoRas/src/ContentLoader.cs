/*
 * Reads JSON text from a stream or a file path when constructed and converts it at once with
 * JsonDataSetConverter, using default parse options when none are given. GetResult only hands back
 * that stored result.
 */
using System.IO;

internal sealed class ContentLoader : DataSourceHandle
{
    private readonly object FileContent;

    public ContentLoader(string path, SimpleValueParseOptions loadOptions)
    {
        FileContent = GetFileContent(path, null, loadOptions);
    }

    public ContentLoader(Stream stream, SimpleValueParseOptions loadOptions)
    {
        FileContent = GetFileContent(null, stream, loadOptions);
    }

    public object GetResult()
    {
        return FileContent;
    }

    /// <summary>
    /// A stream takes precedence over the path, so exactly one of the two is expected to be set.
    /// </summary>
    private static object GetFileContent(string path, Stream stream, SimpleValueParseOptions loadOptions)
    {
        if (loadOptions == null)
        {
            loadOptions = SimpleValueParseOptions.Default;
        }
        string text = GetFileContentAsString(path, stream);
        var deserializer = new JsonDataSetConverter();
        return deserializer.ConvertJson(text, loadOptions);
    }

    private static string GetFileContentAsString(string path, Stream stream)
    {
        // Reads from the stream's current position to its end. The reader is not disposed, so the
        // caller's stream is not closed here.
        if (stream != null)
            return new StreamReader(stream).ReadToEnd();

        return File.ReadAllText(path);
    }
}
