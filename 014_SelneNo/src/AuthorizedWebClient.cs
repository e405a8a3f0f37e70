using System.Collections.Generic;
using System.IO;
using System.Net;

/// <summary>
/// Web fetcher that adds the access token to requests
/// </summary>
internal sealed partial class AuthorizedWebClient : IWebFetcher
{
    /// <summary>
    /// The filter chain
    /// </summary>
    private readonly FilterChain filterChain;

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthorizedWebClient"/> class.
    /// </summary>
    public AuthorizedWebClient()
    {
        var list = new List<IWebFetcher>();

        // The chain holds a single fetcher, the API error handler.
        list.Add(new ApiErrorHandler());

        filterChain = new FilterChain(list);
    }

    /// <summary>
    /// The access token.
    /// </summary>
    private static string accessToken;

    /// <summary>
    /// Refreshes the access token when it is missing and returns the given text.
    /// </summary>
    public string FetchText(string pToken)
    {
        // The token is static, so one refresh serves every instance, and it is fetched only while
        // still null or empty.
        if (string.IsNullOrEmpty(accessToken))
        {
            this.RefreshToken();
        }

        // The argument comes back unchanged; the call only makes sure a token is present first.
        return pToken;
    }

    /// <summary>
    /// Processing request by adding the authorization header to it.
    /// </summary>
    /// <param name="request">The request.</param>
    /// <param name="requestBody">The requestBody stream.</param>
    public void ProcessRequest(WebRequest request, Stream requestBody)
    {
        // The header value is the decoded prefix followed by the token; while no token is held,
        // the prefix is sent alone.
        request.Headers.Add(StringDecoder.DecodeString(313181289), StringDecoder.DecodeString(313181301) + accessToken);
        request.Timeout = PageCache.GetInstance().GetCacheTimeout();
    }

    /// <summary>
    /// Will be called after request is finished.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <param name="responseStream">The response stream.</param>
    public void CopyResponse(HttpWebResponse response, Stream responseStream)
    {
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            // The refresh runs before the exception is raised, so it happens even though the
            // caller only sees the exception.
            this.RefreshToken();
            throw new UnauthorizedException();
        }
    }

    /// <summary>
    /// Holds an access token
    /// </summary>
    private sealed class TokenHolder
    {
        public string AccessToken { get; set; }
    }
}
