/*
 * Downloads a URL's bytes on a background task and waits for it no longer than the configured
 * timeout, with one WebClient kept for the object's lifetime.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TimedDownloader : IDisposable
{
    private readonly TimeSpan timeout;
    private readonly WebClient client;

    public TimedDownloader(TimeSpan timeout)
    {
        this.timeout = timeout;
        client = new WebClient();
    }

    public byte[] DownloadBytes(string url)
    {
        using (var source = new CancellationTokenSource(timeout))
        {
            var task = Task.Factory.StartNew(() => client.DownloadData(url));

            // When the token fires, Wait throws OperationCanceledException. The token is not
            // passed to the download, so the download itself is not stopped. A failed download
            // surfaces as an AggregateException from Wait.
            task.Wait(source.Token);
            return task.Result;
        }
    }

    public void Dispose()
    {
        if (client != null)
        {
            client.Dispose();
        }
    }
}
