/*
 * Attaches a stored access token to outgoing requests and reacts to rejected responses. The
 * constructor builds an HttpRequestClient whose handler list holds a ResponseErrorHandler.
 * Passthrough calls RefreshToken when no token is held and returns its argument unchanged.
 * CaptureRequestMethod adds one header whose value ends in the token and sets the timeout from
 * LinkBuilder. ValidateResponse calls RefreshToken on a 401 status and then throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

internal sealed partial class AuthenticatedRequestHandler : Authenticator
{
    private readonly HttpRequestClient client;
    /// <summary>
    /// Static, so every instance reads and refreshes the same token.
    /// </summary>
    private static string accessToken;

    public AuthenticatedRequestHandler()
    {
        List<Authenticator> handlers = new List<Authenticator>();
        handlers.Add(new ResponseErrorHandler());
        client = new HttpRequestClient(handlers);
    }

    public string Passthrough(string value)
    {
        if (string.IsNullOrEmpty(accessToken))
        {
            RefreshToken();
        }
        return value;
    }

    public void CaptureRequestMethod(WebRequest request, Stream body)
    {
        request.Headers.Add(StringPool.Lookup(-188220864), StringPool.Lookup(-188220836) + accessToken);
        request.Timeout = LinkBuilder.GetInstance().GetExpirationMs();
    }

    public void ValidateResponse(HttpWebResponse response, Stream body)
    {
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            RefreshToken();
            throw new UnauthorizedException();
        }
    }

    private sealed class TokenHolder
    {
        private string token;

        public string AccessToken
        {
            get
            {
                return token;
            }
            set
            {
                token = value;
            }
        }
    }
}
