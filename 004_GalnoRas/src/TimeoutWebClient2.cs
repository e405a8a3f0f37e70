/*
 * A WebClient that applies one fixed timeout to every request it creates.
 */
using System;
using System.Diagnostics;
using System.Net;

internal sealed class TimeoutWebClient2 : WebClient
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TimeSpan timeout;

	public TimeoutWebClient2(TimeSpan timeout)
	{
		this.timeout = timeout;
	}

	protected override WebRequest GetWebRequest(Uri address)
	{
		WebRequest webRequest = base.GetWebRequest(address);
		if (webRequest != null)
		{
			// WebRequest.Timeout is in milliseconds, so a 30-second TimeSpan gives 30000.
			webRequest.Timeout = (int)timeout.TotalMilliseconds;
		}
		return webRequest;
	}
}
