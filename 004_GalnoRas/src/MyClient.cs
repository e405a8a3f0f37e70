/*
 * WebClient subclass that applies one fixed timeout to each request it creates.
 */
using System;
using System.Diagnostics;
using System.Net;

/// <summary>
/// Class to set timeout to WebClient(inherits WebRequest)request
/// </summary>
internal sealed class MyClient : WebClient
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly TimeSpan _timeout;

	public MyClient(TimeSpan timeout)
	{
		_timeout = timeout;
	}

	protected override WebRequest GetWebRequest(Uri uri)
	{
		var w = base.GetWebRequest(uri);
		if (w != null)
		{
			// Timeout is in milliseconds, so TimeSpan.FromSeconds(30) becomes 30000.
			w.Timeout = (int)_timeout.TotalMilliseconds;
		}
		return w;
	}
}
