/*
 * Turns unsuccessful HTTP responses into thrown ApiException errors. OnRequest must run before
 * OnResponse, because it stores the request's HTTP method in the shared Method field. OnResponse
 * then uses that method to let certain 201 and 204 responses pass. Any other status except 200
 * goes to ParseErrorDetails. It reads the response body as JSON and throws the ErrorContainer's
 * Error if one was found, or else an ApiException holding the raw body text.
 */
using Aspose.OMR.Exceptions;
using System;
using System.IO;
using System.Net;

/// <summary>
/// Service response error handling class
/// </summary>
internal sealed class ApiErrorHandler : IRequestPart
{
    #region IRequestPart Members

    /// <summary>
    /// Set by OnRequest and null until then. While it is null, none of the method-specific checks
    /// in OnResponse match, so only 200 counts as success.
    /// </summary>
    string? Method;

    public string OnRequestUri(string url)
    {
        // The URL is returned unchanged.
        return url;
    }

    public void OnRequest(System.Net.WebRequest request, Stream rs)
    {
        Method = request.Method;
    }

    /// <summary>
    /// Handle HTTP response error
    /// </summary>
    /// <param name="response"></param>
    /// <param name="rs"></param>
    public void OnResponse(System.Net.HttpWebResponse response, Stream rs)
    {
        // Accepted non-200 outcomes are DELETE with 204, PUT with 201 and POST with 201. For
        // example, a POST that gets 201 returns here, but a POST that gets 204 falls through to
        // ParseErrorDetails.
        if (Method == "DELETE" && response.StatusCode == HttpStatusCode.NoContent)
            return;
        if (Method == WebRequestMethods.Http.Put && response.StatusCode == HttpStatusCode.Created)
            return;
        if (Method == WebRequestMethods.Http.Post && response.StatusCode == HttpStatusCode.Created)
            return;
        if (response.StatusCode != HttpStatusCode.OK)
            ParseErrorDetails(response, rs);
    }

    private void ParseErrorDetails(HttpWebResponse response, Stream rs)
    {
        try
        {
            // An empty body gives an ApiException with only the status description. The first
            // catch below rethrows it unchanged.
            if (rs.Length == 0)
                throw new ApiException(response.StatusDescription, ResultCatalog.BadRequestResult.Code, response.StatusCode, null);

            // The stream is rewound so that the whole body is read, even if something earlier left
            // the position at the end.
            rs.Position = 0;
            using (StreamReader reader = new StreamReader(rs))
            {
                var json = reader.ReadToEnd();
                // try deserialize as <see cref="ErrorContainer"/> to handle server errors
                var errorResponse = (ErrorContainer)ParameterBinder.Bind(json, typeof(ErrorContainer));
                // If binding yields null or an object without an Error, the raw JSON text becomes
                // the exception message.
                if (errorResponse is null || errorResponse.Error is null)
                { // otherwise throw it as general API exception
                    errorResponse = new ErrorContainer { Error = new ApiException(json, ResultCatalog.BadRequestResult.Code, response.StatusCode, null) };
                }

                throw errorResponse.Error;
            }
        }
        catch (ApiException)
        {
            // ApiExceptions raised inside the try, including the deserialized one, leave as they
            // are instead of being replaced by the generic exception below.
            throw;
        }
        catch (Exception)
        {
            // Any other failure, such as binding throwing on malformed JSON, is reduced to an
            // ApiException with only the status description.
            throw new ApiException(response.StatusDescription, ResultCatalog.BadRequestResult.Code, response.StatusCode, null);
        }
    }
    #endregion
}
