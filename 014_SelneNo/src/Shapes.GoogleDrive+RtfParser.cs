/*
 * Adds an authorization header, built from a StringTable prefix and the shared static token, to
 * each web request and applies the global timeout. An unauthorized response calls
 * RefreshAccessToken and then throws ImageDataException, ending the handling of that response.
 */
using System.IO;
using System.Net;

internal sealed partial class BearerTokenHandler
{
	private sealed class TokenHolder
	{
		private string accessToken;

		public TokenHolder()
		{
		}

		public string AccessToken
		{
			get
			{
				return accessToken;
			}
			set
			{
				accessToken = value;
			}
		}
	}

	public void ApplyAuthHeader(WebRequest request, Stream body)
	{
		request.Headers.Add(StringTable.GetString(1523551421), StringTable.GetString(1523551401) + accessToken);
		request.Timeout = GlobalSettings.GetInstance().GetTimeoutMs();
	}

	public void HandleUnauthorized(HttpWebResponse response, Stream body)
	{
		if (response.StatusCode == HttpStatusCode.Unauthorized)
		{
			RefreshAccessToken();
			throw new ImageDataException();
		}
	}
}
