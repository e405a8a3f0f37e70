/*
 * Adds a header built from a resource prefix plus the shared version to outgoing requests, sets
 * the configured timeout on them, fills the version lazily, and refreshes it when a response comes
 * back 401.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

internal sealed partial class AuthorizedRequestHandler : IHttpTransport
{
    private readonly HttpClientHelper httpClient;

	private static string version;

	public AuthorizedRequestHandler()
    { var transports = new List<IHttpTransport>{new BasicHttpTransport()}; httpClient = new HttpClientHelper(transports); }

    public string PrepareUrl(string url)
    {
	    // The version field is static and shared by all instances; the refresh runs only while it
	    // is null or empty, and the URL itself is returned unchanged.
	    if (string.IsNullOrEmpty(version))
	    {
		    RefreshVersion();
	    }

	    return url;
    }

    public void PrepareRequest(WebRequest request, Stream body)
    {
        request.Headers.Add(ResourceStrings2.GetString(-922961715), ResourceStrings2.GetString(-922961703) + version);
        request.Timeout = TemplateSettings.GetCurrent().GetTimeout();
    }

    public void Receive(HttpWebResponse response, Stream body)
    {
	    // On 401 the version is refreshed before AuthorizationException is thrown; every other
	    // status code passes through with no action.
	    if (response.StatusCode == HttpStatusCode.Unauthorized)
	    {
		    RefreshVersion();
		    throw new AuthorizationException();
	    }
    }

    private sealed class TokenHolder
    {
	    public string AccessToken { get; set; }
    }
}
