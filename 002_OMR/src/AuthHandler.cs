/*
 * Supplies a bearer token to outgoing web requests. AttachToken calls RequestAuthorization only
 * while the static token is empty and returns the request unchanged. ApplyRequestHeaders adds the
 * Authorization header and a timeout taken from OutputPathBuilder. HandleUnauthorized
 * re-authorizes on a 401 response and then throws MarkerException.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

internal sealed partial class AuthHandler : IRequestPart
{
	private readonly MultipartWebClient _filters;
	/// <summary>
	/// Static, so every AuthHandler instance shares one token.
	/// </summary>
	private static string _accessToken;

	public AuthHandler()
	{
		List<IRequestPart> chain = new List<IRequestPart> { new ApiErrorHandler() };
		_filters = new MultipartWebClient(chain);
	}

	public string AttachToken(string request)
	{
		if (string.IsNullOrEmpty(_accessToken))
		{
			RequestAuthorization();
		}
		return request;
	}

	public void ApplyRequestHeaders(WebRequest request, Stream requestStream)
	{
		request.Headers.Add("Authorization", "Bearer " + _accessToken);
        request.Timeout = OutputPathBuilder.GetInstance().GetTimeoutMilliseconds();
    }

	public void HandleUnauthorized(HttpWebResponse response, Stream responseStream)
	{
		if (response.StatusCode == HttpStatusCode.Unauthorized)
		{
			RequestAuthorization();
			throw new MarkerException();
		}
	}

	private sealed class TokenHolder
	{
		public string AccessToken { get; set; }
	}
}
