/*
 * Builds HTTP requests from a parameter dictionary, sends them, and reads back typed responses.
 * CreateRequest encodes the parameters with BuildRequestData, as multipart parts with a new
 * boundary when there are several or as the raw body when there is one. It then adds headers,
 * shows the request and prepared body to each registered reader, and copies the body to the
 * request stream. ReadResponse buffers the response, passes it to the readers, and returns it as
 * the response object, a stream, a string or a deserialized object. GetResponse returns error
 * responses that carry a body instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
/// <summary>
/// Serializes the requests / responses
/// </summary>
internal sealed class HttpFormClient
{
    readonly List<IWebResponseReader> readers;
    /// <summary>
    /// Added to every request unless the per-call headers already contain the same key.
    /// </summary>
    readonly Dictionary<string, string> headers = new Dictionary<string, string>();

    public HttpFormClient(List<IWebResponseReader> actions)
    {
        this.readers = actions;
    }

    static byte[] BuildRequestData(Dictionary<string, object> parameters, string boundary)
    {
        Stream postDataStream = new MemoryStream();

        // With more than one parameter, each entry becomes a multipart part; with exactly one, its
        // value alone forms the body.
        if (parameters.Count > 1)
        {
            foreach (var pair in parameters)
            {
                // The separator goes between parts but not before the first one, because the
                // stream is empty only before the first part is written.
                if (postDataStream.Length != 0)
                    postDataStream.Write(Encoding.UTF8.GetBytes(StringTable.DecodeString(2109594052)), 0, Encoding.UTF8.GetByteCount(StringTable.DecodeString(2109594052)));

                // An EncodedName part gets a header built from the boundary, key and secondary
                // name, followed by its raw payload; any other value is formatted to text inside
                // the part.
                if (pair.Value is EncodedName)
                {
                    EncodedName value = (EncodedName) pair.Value;
                    var header = string.Format(StringTable.DecodeString(2109242217), boundary, pair.Key, value.GetSecondaryName());
                    postDataStream.Write(Encoding.UTF8.GetBytes(header), 0, Encoding.UTF8.GetByteCount(header));
                    postDataStream.Write(value.GetPayload(), 0, value.GetPayload().Length);
                }
                else
                {
                    var str = ValueFormatter.acsb(pair.Value);
                    var item = string.Format(StringTable.DecodeString(2109242056), boundary, pair.Key, str);
                    postDataStream.Write(Encoding.UTF8.GetBytes(item), 0, Encoding.UTF8.GetByteCount(item));
                }
            }

            // The footer closes the multipart body after the last part.
            var footer = StringTable.DecodeString(2109241867) + (boundary + StringTable.DecodeString(2109241910));
            postDataStream.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));
        }
        else
        {
            foreach (var pair in parameters)
            {
                // A single EncodedName writes its payload, a byte array is written unchanged, a
                // string is written as UTF-8, and any other value is formatted first.
                if (pair.Value is EncodedName)
                {
                    EncodedName value = (EncodedName) pair.Value;
                    postDataStream.Write(value.GetPayload(), 0, value.GetPayload().Length);
                }
                else if (pair.Value is byte[])
                {
                    postDataStream.Write(pair.Value as byte[], 0, (pair.Value as byte[]).Length);
                }
                else
                {
                    string str;
                    if (!(pair.Value is string))
                    {
                        str = ValueFormatter.acsb(pair.Value);
                    }
                    else
                    {
                        str = (string) pair.Value;
                    }

                    postDataStream.Write(Encoding.UTF8.GetBytes(str), 0, Encoding.UTF8.GetByteCount(str));
                }
            }
        }

        // The stream is rewound so the whole body can be copied into a byte array of exactly its
        // length.
        postDataStream.Position = 0;
        var dataBytes = new byte[postDataStream.Length];
        postDataStream.Read(dataBytes, 0, dataBytes.Length);
        postDataStream.Close();
        return dataBytes;
    }

    WebRequest CreateRequest(string uri, string method, Dictionary<string, object> parameters, Dictionary<string, string> withHeaders, string accept, string contentType)
    {
        WebRequest webRequest = WebRequest.Create(uri);
        webRequest.Method = method;
        ((HttpWebRequest) webRequest).UserAgent = UserAgentProvider.wcx();

        byte[] dataBytes = null;
        // The content type follows the parameter count; the contentType argument is used only when
        // there are no parameters.
        if (parameters.Count > 0)
        {
            // Get bytes
            if (parameters.Count > 1)
            {
                // Each multi-part request gets a new boundary.
                string boundary = Guid.NewGuid().ToString(StringTable.DecodeString(2109498448));
                webRequest.ContentType = StringTable.DecodeString(2109241917) + boundary;
                dataBytes = BuildRequestData(parameters, boundary);
            }
            else
            {
                webRequest.ContentType = StringTable.DecodeString(2109241926);
                dataBytes = BuildRequestData(parameters, string.Empty);
            }

            // Set request content length
            webRequest.ContentLength = dataBytes.Length;
        }
        else
        {
            webRequest.ContentType = contentType;
        }

        // Apply headers
        foreach (var withHeader in withHeaders)
        {
            webRequest.Headers.Add(withHeader.Key, withHeader.Value);
        }

        // Apply headers
        foreach (var header in headers)
        {
            // Headers in "headers" override options from "handler options".
            if (!withHeaders.ContainsKey(header.Key))
            {
                webRequest.Headers.Add(header.Key, header.Value);
            }
        }

        MemoryStream preparedContent = null;
        try
        {
            // Write request content
            if (method != StringTable.DecodeString(2109488909))
            {
                // Methods other than the one skipped above and the three listed throw ApiException
                // before anything is sent.
                if (method != StringTable.DecodeString(2109241980)
                    && method != StringTable.DecodeString(2109488903)
                    && method != StringTable.DecodeString(2109241963))
                {
                    throw new ApiException(StringTable.DecodeString(2109241748) + method, ErrorResponses.InternalErrorResponse);
                }

                // The body is the encoded parameter bytes, followed by the accept text when it is
                // given.
                preparedContent = new MemoryStream();
                if (dataBytes != null)
                    preparedContent.Write(dataBytes, 0, dataBytes.Length);
                if (accept != null)
                {
                    // The writer is flushed but not disposed, because disposing it would close
                    // preparedContent before it is copied.
                    var writer = new StreamWriter(preparedContent);
                    writer.Write(accept);
                    writer.Flush();
                }
            }

            // Invoking actions
            this.readers.ForEach(q => q.WriteRequest(webRequest, preparedContent));
            if (preparedContent != null)
            {
                using (var requestStream = webRequest.GetRequestStream())
                {
                    // Copies with an 81920-byte buffer.
                    StreamUtility.CopyStream(preparedContent, requestStream, 81920);
                }
            }
        }
        finally
        {
            // The prepared body is disposed whether sending succeeds or throws.
            if (preparedContent != null)
                preparedContent.Dispose();
        }

        return webRequest;
    }

    T ReadResponse<T>(WebRequest request) where T : class
    {
        // Response
        var response = GetResponse(request);

        // Memory
        var memory = new MemoryStream();

        // Read data
        var data = response as HttpWebResponse;
        var stream = data.GetResponseStream();
        if (stream != null)
        {
            // The whole body is buffered so the network stream can be closed before the readers
            // and the conversion run.
            StreamUtility.CopyStream(stream, memory, 81920);
            stream.Close();
        }

        try
        {
            // Invoke actions
            this.readers.ForEach(q => q.WriteResponse(data, memory));

            // Reset memory position
            memory.Position = 0;

            // Handle response type
            if (typeof(T) == typeof(HttpWebResponse))
            {
                // The response object is returned with its stream already read; the buffered body
                // is available only through the other result types.
                return data as T;
            }

            if (typeof(T) == typeof(Stream))
            {
                // The caller receives the memory stream rewound to position 0 and becomes its
                // owner.
                return memory as T;
            }

            // Get string
            string content = Encoding.UTF8.GetString(memory.ToArray());
            if (typeof(T) == typeof(string))
            {
                // The body is decoded as UTF-8.
                return content as T;
            }

            // Deserialize
            return TemplateObjectBinder.BindFromString(content, typeof(T)) as T;
        }
        catch (Exception)
        {
            // The buffer is disposed only when processing fails; on success it is either returned
            // or left for collection.
            memory.Dispose();
            throw;
        }
    }

    WebResponse GetResponse(WebRequest req)
    {
        try
        {
            // An error status makes GetResponse throw WebException.
            return req.GetResponse();
        }
        catch (WebException ex)
        {
            // When the exception carries a response, it is returned so an error body is read like
            // a success body; failures with no response are rethrown.
            if (ex.Response != null)
            {
                return ex.Response;
            }

            throw;
        }
    }
}
