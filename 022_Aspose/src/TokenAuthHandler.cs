using System.Collections.Generic;
using System.IO;
using System.Net;

internal sealed partial class TokenAuthHandler : IWebResponseReader
{
    #region Static Fields

    /// <summary>
    /// The cached token
    /// </summary>
    private static string cachedToken;
    #endregion

    #region Fields

    private readonly HttpFormClient client;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenAuthHandler"/> class.
    /// </summary>
    public TokenAuthHandler()
    {
        var handlers = new List<IWebResponseReader>();
        handlers.Add(new RestResponseHandler());
        this.client = new HttpFormClient(handlers);
    }
    #endregion

    /// <summary>
    /// Makes sure a token exists, then returns the endpoint unchanged.
    /// </summary>
    public string FetchText(string endpoint)
    {
        // The token is loaded lazily on first use.
        if (string.IsNullOrEmpty(cachedToken))
        {
            this.RefreshToken();
        }

        return endpoint;
    }

    #region Public Methods and Operators

    /// <summary>
    /// Adds the authorization header and the timeout to the request.
    /// </summary>
    /// <param name="request">
    /// The request.
    /// </param>
    /// <param name="data">
    /// The request data.
    /// </param>
    public void WriteRequest(WebRequest request, Stream data)
    {
        // Uses the shared cached token, so a token must have been fetched before this request is
        // written.
        request.Headers.Add(StringTable.DecodeString(2109241779), StringTable.DecodeString(2109241767) + cachedToken);
        request.Timeout = TimeoutSettings.GetInstance().GetTimeout();
    }

    public void WriteResponse(HttpWebResponse response, Stream dataStream)
    {
        // On 401 the token is refreshed for the next request and this response fails with a parse
        // exception.
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            this.RefreshToken();
            throw new ParseException2();
        }
    }

    #endregion

    private sealed class AccessTokenHolder
    {
        private string accessToken;

        public AccessTokenHolder()
        {
        }

        public string AccessToken
        {
            get { return accessToken; }
            set { accessToken = value; }
        }
    }
}
