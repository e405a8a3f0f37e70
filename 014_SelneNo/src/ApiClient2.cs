/*
 * Builds and sends HTTP requests and turns their responses into typed results, with a list of
 * ProcessingHook objects that see each request body and each buffered response body. CreateRequest
 * sets the method, user agent, content type and headers, encodes the parameters through
 * BuildFormData, runs each hook's axee and then copies the buffered body to the request stream.
 * ReadResponse gets the response through GetResponse, buffers its body in memory, runs each hook's
 * axef and converts the buffer to the requested type. The handler list and defaultHeaders are
 * shared by every request made through one instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

internal sealed class ApiClient2
{
    /// <summary>
    /// Hooks run in list order. The constructor keeps the caller's list itself, so later changes to
    /// that list affect this client.
    /// </summary>
    private readonly List<ProcessingHook> handlers;
    /// <summary>
    /// Added to each request after the caller's headers, but only for keys the caller's dictionary
    /// does not already hold.
    /// </summary>
    private readonly Dictionary<string, string> defaultHeaders = new Dictionary<string, string>();

    public ApiClient2(List<ProcessingHook> handlers)
    {
        this.handlers = handlers;
    }

    /// <summary>
    /// Encodes parameters into one byte array. With two or more entries it writes a multipart body.
    /// Each part starts with a header formatted from the boundary, the key, and either the file's
    /// MIME type or the value's JSON text. A separator goes between parts, and a footer built from
    /// the boundary closes the body. With one entry only the raw value is written, and with none
    /// the result is empty.
    /// </summary>
    private static byte[] BuildFormData(Dictionary<string, object> parameters, string boundary)
    {
        Stream formDataStream = new MemoryStream();
        var needsClrf = false;

        // In this branch byte arrays get no special case and go through SimpleJsonWriter like any
        // other value that is not a file.
        if (parameters.Count > 1)
        {
            foreach (var param in parameters)
            {
                // needsClrf is false only for the first part, so the separator goes between parts
                // and never before the first.
                if (needsClrf)
                {
                    formDataStream.Write(Encoding.UTF8.GetBytes(StringTable.GetString(1522884086)), 0, Encoding.UTF8.GetByteCount(StringTable.GetString(1522884086)));
                }

                needsClrf = true;
                if (param.Value is ResourceEntry)
                {
                    ResourceEntry fileParameter = (ResourceEntry)param.Value;
                    string headerString =
                        string.Format(
                            StringTable.GetString(1523551703),
                            boundary,
                            param.Key,
                            fileParameter.GetMimeType());
                    formDataStream.Write(Encoding.UTF8.GetBytes(headerString), 0, Encoding.UTF8.GetByteCount(headerString));
                    formDataStream.Write(fileParameter.GetData(), 0, fileParameter.GetData().Length);
                }
                else
                {
                    var stringData = SimpleJsonWriter.ToJsonString(param.Value);
                    string postData =
                        string.Format(
                            StringTable.GetString(1523551348),
                            boundary,
                            param.Key,
                            stringData);
                    formDataStream.Write(Encoding.UTF8.GetBytes(postData), 0, Encoding.UTF8.GetByteCount(postData));
                }
            }

            // The footer uses the same boundary as the part headers, so the body closes with the
            // boundary the content type announces.
            string footer = StringTable.GetString(1523551285) + boundary + StringTable.GetString(1523551294);
            formDataStream.Write(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));
        }
        else
        {
            foreach (var param in parameters)
            {
                if (param.Value is ResourceEntry)
                {
                    ResourceEntry fileToUpload = (ResourceEntry)param.Value;
                    formDataStream.Write(fileToUpload.GetData(), 0, fileToUpload.GetData().Length);
                }
                else if (param.Value is byte[])
                {
                    formDataStream.Write(param.Value as byte[], 0, (param.Value as byte[]).Length);
                }
                else
                {
                    // Strings are written unchanged; other values are first serialized to JSON,
                    // and both are then encoded as UTF-8.
                    string postData = param.Value is string ? (string)param.Value : SimpleJsonWriter.ToJsonString(param.Value);
                    formDataStream.Write(Encoding.UTF8.GetBytes(postData), 0, Encoding.UTF8.GetByteCount(postData));
                }
            }
        }

        // Rewind before copying out, because the writes left the position at the end.
        formDataStream.Position = 0;
        byte[] formData = new byte[formDataStream.Length];
        formDataStream.Read(formData, 0, formData.Length);
        formDataStream.Close();
        return formData;
    }

    /// <summary>
    /// Creates the request and, for methods that carry a body, writes that body before returning,
    /// so the caller only has to get the response. When any parameters are given, the content type
    /// is chosen here and contenttype is ignored.
    /// </summary>
    private WebRequest CreateRequest(string endPoint, string method, Dictionary<string, object> parameters, Dictionary<string, string> headerParameters, string body, string contenttype)
    {
        WebRequest webRequest = WebRequest.Create(endPoint);
        webRequest.Method = method;
        ((HttpWebRequest)webRequest).UserAgent = FontDescriptorHelper.GetFontDescriptor();

        byte[] formData = null;

        if (parameters.Count > 0)
        {
            if (parameters.Count > 1)
            {
                // A fresh GUID per request gives a boundary unique to this body, and the same
                // value goes into both the content type and BuildFormData.
                string boundary = Guid.NewGuid().ToString(StringTable.GetString(1522990303));
                webRequest.ContentType = StringTable.GetString(1523551267) + boundary;
                formData = BuildFormData(parameters, boundary);
            }
            else
            {
                webRequest.ContentType = StringTable.GetString(1523551246);
                formData = BuildFormData(parameters, string.Empty);
            }

            // ContentLength is set only when parameters were encoded; with no parameters only the
            // caller's content type is applied.
            webRequest.ContentLength = formData.Length;
        }
        else
        {
            webRequest.ContentType = contenttype;
        }

        foreach (KeyValuePair<string, string> headerParam in headerParameters)
        {
            webRequest.Headers.Add(headerParam.Key, headerParam.Value);
        }

        foreach (KeyValuePair<string, string> defaultHeaderParam in defaultHeaders)
        {
            if (!headerParameters.ContainsKey(defaultHeaderParam.Key))
            {
                webRequest.Headers.Add(defaultHeaderParam.Key, defaultHeaderParam.Value);
            }
        }

        MemoryStream bodyStream = null;
        try
        {
            // One method string skips the body entirely. Three others get a body made of the form
            // data followed by the body text. Any other method throws ApiException before anything
            // is sent.
            if (method != StringTable.GetString(1523055520))
            {
                if (method == StringTable.GetString(1523551456)
                    || method == StringTable.GetString(1523055550)
                    || method == StringTable.GetString(1523551445))
                {
                    bodyStream = new MemoryStream();
                    if (formData != null)
                    {
                        bodyStream.Write(formData, 0, formData.Length);
                    }

                    if (body != null)
                    {
                        // The writer is flushed but not disposed, because disposing it would also
                        // close bodyStream before the hooks and the copy use it.
                        StreamWriter writer = new StreamWriter(bodyStream);
                        writer.Write(body);
                        writer.Flush();
                    }
                }
                else
                {
                    throw new ApiException(StringTable.GetString(1523551448) + method, ErrorCodes.aarr);
                }
            }

            // Hooks run while the request is still unsent; bodyStream is null for the method that
            // has no body.
            this.handlers.ForEach(item => item.axee(webRequest, bodyStream));
            if (bodyStream != null)
            {
                // GetRequestStream is called only when a body exists, and the using block closes
                // the request stream once the copy is done.
                using (var requestStream = webRequest.GetRequestStream())
                {
                    StreamUtilities.CopyStream(bodyStream, requestStream, 81920);
                }
            }
        }
        finally
        {
            // The buffered body is released whether the copy succeeded or threw.
            if (bodyStream != null)
            {
                bodyStream.Dispose();
            }
        }

        return webRequest;
    }

    /// <summary>
    /// T selects the result, checked in this order: the HttpWebResponse itself, the buffered
    /// Stream, UTF-8 text, or an object built by ObjectBinder. Error statuses take the same path,
    /// because GetResponse returns their responses instead of throwing.
    /// </summary>
    private T ReadResponse<T>(WebRequest webRequest) where T : class
    {
        WebResponse webResponse = GetResponse(webRequest);
        HttpWebResponse httpWebResponse = webResponse as HttpWebResponse;
        // The whole body is copied into memory and the network stream is closed, so hooks and
        // conversions work on a copy that can be read again.
        MemoryStream responseBody = new MemoryStream();
        Stream responseStream = httpWebResponse.GetResponseStream();
        if (responseStream != null)
        {
            StreamUtilities.CopyStream(responseStream, responseBody, 81920);
            responseStream.Close();
        }

        try
        {
            this.handlers.ForEach(item => item.axef(httpWebResponse, responseBody));
            // Rewind after the hooks, so any reading a hook did does not shift where conversion
            // starts.
            responseBody.Position = 0;

            if (typeof(T) == typeof(HttpWebResponse))
            {
                return httpWebResponse as T;
            }

            if (typeof(T) == typeof(Stream))
            {
                // The caller takes ownership of this buffer.
                return responseBody as T;
            }

            string responseAsString = Encoding.UTF8.GetString(responseBody.ToArray());

            if (typeof(T) == typeof(string))
            {
                return responseAsString as T;
            }

            return ObjectBinder.Deserialize(responseAsString, typeof(T)) as T;
        }
        catch (Exception)
        {
            // On any failure the buffer is disposed, then the exception is rethrown unchanged.
            responseBody.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Returns the server's response even when its status makes GetResponse throw a WebException.
    /// Only failures with no response, such as timeouts, propagate.
    /// </summary>
    private WebResponse GetResponse(WebRequest webRequest)
    {
        try
        {
            if (FontDescriptorHelper.IsSuppressed())
            {
                // While IsSuppressed reports true, the request gives up after 10 seconds instead
                // of waiting for its default timeout.
                webRequest.Timeout = 10 * 1000;
            }

            return webRequest.GetResponse();
        }
        catch (WebException webException)
        {
            if (webException.Response != null)
            {
                return webException.Response;
            }

            throw;
        }
    }
}
