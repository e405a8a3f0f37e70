/// <summary>
/// Turns a web response and its buffered body into the type the caller asks for: the response
/// itself, the body stream, UTF-8 text, or an object parsed from that text.
/// </summary>
internal sealed class ResponseReader {
    public ResponseReader() {
    }

    internal static T ReadAs<T>(System.Net.HttpWebResponse response, System.IO.MemoryStream content) where T : class {
        if (typeof(T) == typeof(System.Net.HttpWebResponse)) {
            return (object)response as T;
        }

        if (typeof(T) == typeof(System.IO.Stream)) {
            return (object)content as T;
        }

        string text = System.Text.Encoding.UTF8.GetString(content.ToArray());
        if (typeof(T) == typeof(string)) {
            return (object)text as T;
        }

        return aCM.d(text, typeof(T)) as T;
    }
}
