/*
 * A WebClient whose requests use the timeout given at construction, converted to whole
 * milliseconds; for example, TimeSpan.FromSeconds(2.5) sets 2500.
 */
using System;
using System.Diagnostics;
using System.Net;

internal sealed class TimeoutWebClient : WebClient
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TimeSpan timeout;

    public TimeoutWebClient(TimeSpan timeout)
    {
        this.timeout = timeout;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        WebRequest request = base.GetWebRequest(address);

        if (request is object)
        {
            // Set on each request because WebClient creates a new WebRequest for every call; the
            // cast drops any fraction of a millisecond.
            request.Timeout = (int)this.timeout.TotalMilliseconds;
        }

        return request;
    }
}
