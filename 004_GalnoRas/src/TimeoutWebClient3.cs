using System;
using System.Net;

/// <summary>
/// Web client class configurable by timeout value.
/// </summary>
internal sealed class TimeoutWebClient3 : WebClient
{
	private readonly TimeSpan timeout;

	/// <summary>
	/// Initializes a new instance of the TimeoutWebClient3 class.
	/// </summary>
	/// <param name="timeout">The timeout value.</param>
	public TimeoutWebClient3(TimeSpan timeout)
	{
		this.timeout = timeout;
	}

	/// <summary>
	/// Returns a WebRequest object for the specified resource.
	/// </summary>
	/// <param name="address">A System.Uri that identifies the resource to request.</param>
	/// <returns>A new WebRequest object for the specified resource.</returns>
	protected override WebRequest GetWebRequest(Uri address)
	{
		var request = base.GetWebRequest(address);
		// A null request from the base class is returned unchanged with no timeout set.
		if (request != null)
		{
			// Timeout takes whole milliseconds, so the cast drops fractions; 1.9 ms becomes 1.
			request.Timeout = (int)timeout.TotalMilliseconds;
		}
		return request;
	}
}
