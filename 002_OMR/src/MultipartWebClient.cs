/*
 * Builds and sends HTTP requests through WebRequest, encoding the body from a name-to-object
 * dictionary. CreateWebRequest picks the encoding by entry count: more than one entry becomes
 * multipart/form-data with a fresh boundary; exactly one is written raw and labelled
 * application/json; none keeps the caller's content type. Each IRequestPart filter sees the
 * request and body buffer before sending, then the response and buffered body after, in list
 * order. Transmit reads the whole response into memory and returns it as the response, a stream, a
 * string or a bound object depending on T.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;

class MultipartWebClient
{
    /// <summary>
    /// The caller's list is stored by reference, so later changes to it affect which filters run.
    /// </summary>
    private readonly List<IRequestPart> _filters;
    /// <summary>
    /// Default headers, sent only for keys that the per-call headers do not already contain.
    /// </summary>
    private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

    public MultipartWebClient(List<IRequestPart> filters)
    {
        _filters = filters;
    }

    private static byte[] GetMultipartFormData(Dictionary<string, object> parameters, string boundary)
    {
        Stream stream = new MemoryStream();
        // Multipart layout for entries a (DataBlock) and b: "--B" header, a's bytes, CRLF, "--B"
        // header, b serialized, then "\r\n--B--\r\n". isFirstParam turns true after the first
        // part, so CRLF appears only between parts.
        if (parameters.Count > 1)
        {
            var isFirstParam = false;
            foreach (var pair in parameters)
            {
                if (isFirstParam)
                {
                    stream.Write(Encoding.UTF8.GetBytes("\r\n"), 0, Encoding.UTF8.GetByteCount("\r\n"));
                }

                isFirstParam = true;

                if (pair.Value is DataBlock)
                {
                    var source = (DataBlock)pair.Value;
                    // DataBlock parts are sent as octet-stream, with GetLabel as the filename.
                    var header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: application/octet-stream\r\n\r\n", boundary, pair.Key, source.GetLabel());
                    stream.Write(Encoding.UTF8.GetBytes(header), 0, Encoding.UTF8.GetByteCount(header));
                    stream.Write(source.GetData(), 0, source.GetData().Length);
                }
                else
                {
                    var value = ObjectSerializer.Serialize(pair.Value);
                    var stringData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}", boundary, pair.Key, value);
                    stream.Write(Encoding.UTF8.GetBytes(stringData), 0, Encoding.UTF8.GetByteCount(stringData));
                }
            }

            string footer = "\r\n--" + boundary + "--\r\n";
            stream.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));
        }
        else
        {
            // One entry or none: the bytes are written with no multipart framing and the boundary
            // is unused; no entries yields an empty array.
            foreach (var pair in parameters)
            {
                if (pair.Value is DataBlock)
                {
                    var source = (DataBlock)pair.Value;
                    stream.Write(source.GetData(), 0, source.GetData().Length);
                }
                else if (pair.Value is byte[])
                {
                    stream.Write(pair.Value as byte[], 0, (pair.Value as byte[]).Length);
                }
                else
                {
                    string stringData;
                    // Strings go out as UTF-8 unchanged; other non-byte values pass through
                    // ObjectSerializer first.
                    if (!(pair.Value is string))
                        stringData = ObjectSerializer.Serialize(pair.Value);
                    else
                        stringData = (string)pair.Value;

                    stream.Write(Encoding.UTF8.GetBytes(stringData), 0, Encoding.UTF8.GetByteCount(stringData));
                }
            }
        }

        // Rewinds the memory stream and copies its whole content into the returned array.
        stream.Position = 0;
        var bytes = new byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        stream.Close();
        return bytes;
    }

    private WebRequest CreateWebRequest(string url, string method, Dictionary<string, object> postData, Dictionary<string, string> headers, string body,
        string contentType)
    {
        WebRequest webRequest = WebRequest.Create(url);
        webRequest.Method = method;
        ((HttpWebRequest)webRequest).UserAgent = GlobalFlags.GetDisplayName();
        byte[] bufferedData = null;
        if (postData.Count > 0)
        {
            if (postData.Count > 1)
            {
                // A new GUID per request serves as the boundary, formatted with a looked-up format
                // string.
                var multipartDelimiter = Guid.NewGuid().ToString(StringResolver.Lookup(-1098473316));
                webRequest.ContentType = "multipart/form-data; boundary=" + multipartDelimiter;
                bufferedData = GetMultipartFormData(postData, multipartDelimiter);
            }
            else
            {
                webRequest.ContentType = "application/json";
                // The boundary is ignored when there is only one entry, so an empty string is
                // passed.
                bufferedData = GetMultipartFormData(postData, string.Empty);
            }
            webRequest.ContentLength = bufferedData.Length;
        }
        else
            webRequest.ContentType = contentType;

        // Per-call headers go first; defaults are added only for keys those lack, so a per-call
        // key overrides the default.
        foreach (var pair in headers)
            webRequest.Headers.Add(pair.Key, pair.Value);

        foreach (var pair in _headers)
        {
            if (!headers.ContainsKey(pair.Key))
            {
                webRequest.Headers.Add(pair.Key, pair.Value);
            }
        }

        MemoryStream requestBytes = null;
        try
        {
            // GET builds no body buffer, so filters receive null and nothing is written; any
            // method other than GET, POST, PUT or DELETE throws before the filters run.
            if (method == "GET")
            {}
            else if (method == "POST" || method == "PUT" || method == "DELETE")
            {
                requestBytes = new MemoryStream();

                if (bufferedData != null)
                {
                    requestBytes.Write(bufferedData, 0, bufferedData.Length);
                }

                // body is appended after any dictionary bytes. The writer is flushed rather than
                // disposed, because disposing it would also close requestBytes, which is still
                // needed.
                if (body != null)
                {
                    var writer = new StreamWriter(requestBytes);
                    writer.Write(body);
                    writer.Flush();
                }
            }
            else
            {
                throw new ApiException("Request method is not implemented. Method : " + method, ResultCatalog.InternalErrorResult);
            }

            // Filters run before the request stream is opened, while headers can still be changed.
            _filters.ForEach(filter => filter.RunPreRequestActions(webRequest, requestBytes));

            if (requestBytes != null)
            {
                // The buffer is copied to the request stream in chunks of 81920 bytes.
                using (var serverStream = webRequest.GetRequestStream())
                {
                    StreamCopier.CopyStream(requestBytes, serverStream, 81920);
                }
            }
        }
        finally
        {
            // The buffer is disposed even if a filter or the send throws.
            requestBytes?.Dispose();
        }

        return webRequest;
    }

    /// <summary>
    /// The response body is fully buffered and the network stream closed before filters run.
    /// </summary>
    private T Transmit<T>(WebRequest webRequest) where T : class
    {
        var response = GetWebResponse(webRequest);
        var httpResponse = response as HttpWebResponse;
        var output = new MemoryStream();
        var stream = httpResponse.GetResponseStream();
        if (stream != null)
        {
            StreamCopier.CopyStream(stream, output, 81920);
            stream.Close();
        }

        try
        {
            _filters.ForEach(filter => filter.RunPostRequestActions(httpResponse, output));
            // Rewinding after the filters lets a returned Stream be read from its start.
            output.Position = 0;
            if (typeof(T) == typeof(HttpWebResponse))
            {
                return httpResponse as T;
            }

            if (typeof(T) == typeof(Stream))
            {
                return output as T;
            }

            var dataAsString = Encoding.UTF8.GetString(output.ToArray());
            if (typeof(T) == typeof(string))
            {
                return dataAsString as T;
            }

            // Any other T is bound from the body text; the as-cast gives null if the bound object
            // is not a T.
            return ParameterBinder.Bind(dataAsString, typeof(T)) as T;
        }
        catch (Exception)
        {
            // The buffer is disposed only on failure; on success it may be the returned object.
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// HTTP error statuses that carry a response, such as 404 or 500, come back as normal responses
    /// so filters and callers can read the body; failures with no response are rethrown.
    /// </summary>
    private WebResponse GetWebResponse(WebRequest request)
    {
        try
        {
            return request.GetResponse();
        }
        catch (WebException e)
        {
            if (e.Response != null)
            {
                return e.Response;
            }

            throw;
        }
    }
}
