/*
 * Decides after each HTTP exchange whether the response counts as an error, and turns error
 * responses into ApiException. PrepareRequest records the request method, so it must run before
 * CopyResponse for the method-specific checks to match. CopyResponse accepts any OK status, and it
 * also accepts NoContent or Created for three particular methods. Any other status goes to
 * ThrowApiError, which builds the exception from the response body. FetchText returns the URL
 * unchanged.
 */
using System;
using System.IO;
using System.Net;

internal sealed class ApiErrorHandler : IWebFetcher
{
    private string requestMethod;

    public string FetchText(string url)
    {
        return url;
    }

    public void PrepareRequest(WebRequest request, Stream headers)
    {
        this.requestMethod = request.Method;
    }

    public void CopyResponse(HttpWebResponse response, Stream stream)
    {
        // Each of these checks pairs one method with the single non-OK status it accepts. Any
        // other non-OK status falls through to the final check.
        if (this.requestMethod == StringDecoder.DecodeString(313181361) && response.StatusCode == HttpStatusCode.NoContent)
        {
            return;
        }

        if (this.requestMethod == StringDecoder.DecodeString(313181370) && response.StatusCode == HttpStatusCode.Created)
        {
            return;
        }

        if (this.requestMethod == StringDecoder.DecodeString(312649649) && response.StatusCode == HttpStatusCode.Created)
        {
            return;
        }

        if (response.StatusCode != HttpStatusCode.OK)
        {
            this.ThrowApiError(response, stream);
        }
    }

    private void ThrowApiError(HttpWebResponse response, Stream stream)
    {
        try
        {
            // An empty body has nothing to parse, so the exception uses the status description.
            if (stream.Length == 0)
            {
                throw new ApiException(
                    response.StatusDescription, ErrorCatalog.BadRequest.Code,
                    response.StatusCode, null);
            }

            // The stream is rewound before reading, because copying the response may have left its
            // position at the end.
            stream.Position = 0;
            using (var streamReader = new StreamReader(stream))
            {
                string err = streamReader.ReadToEnd();
                ErrorResponse responseErr = (ErrorResponse)ObjectBinder.Deserialize(err, typeof(ErrorResponse));

                // If the body is not a recognisable error document, the raw body text becomes the
                // exception message.
                if (responseErr == null || responseErr.Error == null)
                {
                    responseErr = new ErrorResponse();
                    responseErr.Error = new ApiException(err,
                         ErrorCatalog.BadRequest.Code,
                        response.StatusCode, null);
                }

                throw responseErr.Error;
            }
        }
        catch (ApiException)
        {
            throw;
        }
        catch (Exception)
        {
            throw new ApiException(response.StatusDescription, ErrorCatalog.BadRequest.Code,
                response.StatusCode, null);
        }
    }
}
