/*
 * Checks HTTP responses against the method captured from the request. Three specific method and
 * status pairs (204 or 201) count as success, as does 200 for any method; anything else becomes a
 * thrown ApiException. CaptureRequestMethod must run before ValidateResponse, since the stored
 * method is the only state they share.
 */
using System;
using System.Net;
using System.IO;

internal sealed class WebResponseErrorHandler : ProcessingHook
{
    private string requestMethod;
    public string Identity(string value)
    {
        return value;
    }
    public void CaptureRequestMethod(WebRequest request, Stream requestStream)
    {
        requestMethod = request.Method;
    }
    public void ValidateResponse(HttpWebResponse response, Stream responseStream)
    {
        if (requestMethod == StringTable.GetString(1523551445) && response.StatusCode == HttpStatusCode.NoContent)
        {
            return;
        }
        if (requestMethod == StringTable.GetString(1523551456) && response.StatusCode == HttpStatusCode.Created)
        {
            return;
        }
        if (requestMethod == StringTable.GetString(1523055550) && response.StatusCode == HttpStatusCode.Created)
        {
            return;
        }
        if (response.StatusCode != HttpStatusCode.OK)
        {
            ThrowApiError(response, responseStream);
        }
    }
    /// <summary>
    /// An empty body throws with the status description. Otherwise the body is read from the start
    /// and deserialized into an ErrorHolder, and if that holds no error the raw body becomes the
    /// message. An ApiException passes through unchanged; any other failure, such as a stream that
    /// can't report its length, is replaced by one built from the status description.
    /// </summary>
    private void ThrowApiError(HttpWebResponse response, Stream responseStream)
    {
        try
        {
            if (responseStream.Length == 0L)
            {
                throw new ApiException(response.StatusDescription, ErrorCodes.BadRequestPrimary.Code, response.StatusCode, (string)null);
            }
            // Rewinds so the whole body is read, whatever position earlier code left the stream
            // at.
            responseStream.Position = 0;
            StreamReader reader = new StreamReader(responseStream);
            try
            {
                string body = reader.ReadToEnd();
                ErrorHolder holder = (ErrorHolder)ObjectBinder.Deserialize(body, typeof(ErrorHolder));
                if (holder == null || holder.Error == null)
                {
                    holder = new ErrorHolder();
                    holder.Error = new ApiException(body, ErrorCodes.BadRequestPrimary.Code, response.StatusCode, (string)null);
                }
                throw holder.Error;
            }
            finally
            {
                ((IDisposable)reader).Dispose();
            }
        }
        catch (ApiException)
        {
            throw;
        }
        catch (Exception)
        {
            throw new ApiException(response.StatusDescription, ErrorCodes.BadRequestPrimary.Code, response.StatusCode, (string)null);
        }
    }
}
