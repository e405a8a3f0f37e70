/*
 * Builds its ApiClient2 with a single WebResponseErrorHandler hook. PrepareUrl calls
 * RefreshAccessToken when the shared static token is null or empty and returns the URL unchanged.
 */
using System.Collections.Generic;

internal sealed partial class BearerTokenHandler : ProcessingHook
{
	private readonly ApiClient2 apiClient;

	private static string accessToken;

	public BearerTokenHandler()
	{
		List<ProcessingHook> hooks = new List<ProcessingHook>();
		hooks.Add(new WebResponseErrorHandler());
		apiClient = new ApiClient2(hooks);
	}

	public string PrepareUrl(string url)
	{
		if (string.IsNullOrEmpty(accessToken))
		{
			RefreshAccessToken();
		}
		return url;
	}
}
