/// <summary>
/// Turns an HTTP response into the type T that the caller asks for: the response itself, the
/// buffered stream, its UTF-8 text, or an object that TemplateBinder deserializes from that text.
/// </summary>
internal sealed class HttpResponseReader
{
    internal static T ReadContent<T>(global::System.Net.HttpWebResponse response, global::System.IO.MemoryStream memStream)
      where T : class
    {
        if (typeof(T) == typeof(global::System.Net.HttpWebResponse))
        {
            return response as T;
        }

        if (typeof(T) == typeof(global::System.IO.Stream))
        {
            return memStream as T;
        }

        // ToArray copies the whole buffer regardless of the stream's current position.
        string body = global::System.Text.Encoding.UTF8.GetString(memStream.ToArray());

        // Get as original content.
        if (typeof(T) == typeof(string))
        {
            return body as T;
        }

        return TemplateBinder.Deserialize(body, typeof(T)) as T;
    }
}
