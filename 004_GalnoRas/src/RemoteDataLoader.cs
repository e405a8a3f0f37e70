/*
 * Reports whether remote loading is enabled by checking both bridges, and downloads a URL's whole
 * body into memory with a five-second timeout.
 */
using System;
using System.IO;

internal static class RemoteDataLoader
{
    internal static Boolean IsEnabled()
    {
        return new HostBridge().IsEnabled() | RuntimeBridge.LoadGlobal() == LicenseState.Licensed;
    }

    internal static MemoryStream DownloadStream(String url)
    {
        using (TimeoutWebClient client = new TimeoutWebClient(TimeSpan.FromSeconds(5)))
        {
            return new MemoryStream(client.DownloadData(url));
        }
    }
}
