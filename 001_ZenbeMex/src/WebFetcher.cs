/*
 * Downloads a URL into a MemoryStream with a timeout, running the blocking GetResponse on its own
 * thread and waiting for it with Join. Failures are stored per URL for 10 seconds in a shared
 * dictionary, so a call within that window rethrows the stored exception without sending a
 * request. A success clears the entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// Spawns new thread for every request which is very heavy alternative on thread pool.
/// </summary>
internal static class WebFetcher
{
    /// <summary>
    /// Maps a URL, after FetchStream's substring removal, to its last failure. Every access holds
    /// the dictionary's monitor.
    /// </summary>
    private static readonly Dictionary<string, Exception> MyWebRequestExceptions =
        new Dictionary<string, Exception>();

    internal static Stream FetchStream(string url, int timeout)
    {
        // The cache key is the URL after this removal, so URLs that differ only in that substring
        // share one entry.
        url = url.Replace(StringTable.GetString(1247032465), string.Empty);
        WebRequestCheckCache(url);

        WebRequest request = CreateRequest(url);
        request.Timeout = timeout;

        MemoryStream resultStream = new MemoryStream();
        ParameterizedThreadStart entry = new ParameterizedThreadStart(DoGetResponse);
        Thread requestThread = new Thread(entry);
        WebRequestState data = new WebRequestState(request);
        requestThread.Start(data);

        // The same timeout bounds both the request and the wait. When Join gives up, the worker
        // thread is left running and its later result is not read.
        if (!requestThread.Join(timeout))
            throw WebRequestCheckCacheCommit(url,
                new WebException(StringTable.GetString(1247032457), WebExceptionStatus.Timeout));

        if (data.GetException() != null)
            throw WebRequestCheckCacheCommit(url, data.GetException());

        if (data.GetResponse() != null)
        {
            using (Stream stream = data.GetResponse().GetResponseStream())
            {
                StreamHelper2.CopyStream(stream, resultStream);
            }

            // The stream is rewound so callers read the copied body from its start.
            resultStream.Position = 0;
        }

        WebRequestCheckCacheRollback(url);
        return resultStream;
    }

    public static WebRequest CreateRequest(string url)
    {
        WebRequest result = WebRequest.Create(new Uri(url));

        HttpWebRequest http = result as HttpWebRequest;

        if (http != null)
        {
            // HTTP requests get a fixed user agent, an accept header and one extra header, and
            // gzip or deflate bodies are decompressed automatically.
            http.UserAgent =
                StringTable.GetString(1247032430);
            http.AutomaticDecompression = DecompressionMethods.GZip |
                                          DecompressionMethods.Deflate;
            http.Accept =
                StringTable.GetString(1247032372);
            http.Headers.Add(StringTable.GetString(1247032354), StringTable.GetString(1247081012));
        }

        return result;
    }

    public static string DescribeRequest(HttpWebRequest request)
    {
        // Builds the method and URI line, then appends each header as name, separator and value
        // with no line break between headers. The decompression setting is added last when it is
        // not None.
        string result = request.Method + StringTable.GetString(1247032340) + (request.RequestUri == null ? null : request.RequestUri.ToString()) +
                        Environment.NewLine;
        foreach (string header in request.Headers.AllKeys)
        {
            result += header + StringTable.GetString(1247032332) + request.Headers[header];
        }

        if (request.AutomaticDecompression != DecompressionMethods.None)
            result += StringTable.GetString(1247032324) + request.AutomaticDecompression.ToString();
        return result;
    }

    static void WebRequestCheckCache(string url)
    {
        Exception ex;

        Monitor.Enter(MyWebRequestExceptions);
        try
        {
            MyWebRequestExceptions.TryGetValue(url, out ex);
        }
        finally
        {
            Monitor.Exit(MyWebRequestExceptions);
        }

        // An expired entry is not removed here. It stays until a success removes it or a new
        // failure overwrites it.
        if (ex != null && !WebRequestCheckCacheIsExpired(ex))
            throw ex;
    }

    static void WebRequestCheckCacheRollback(string url)
    {
        Monitor.Enter(MyWebRequestExceptions);
        try
        {
            MyWebRequestExceptions.Remove(url);
        }
        finally
        {
            Monitor.Exit(MyWebRequestExceptions);
        }
    }

    static Exception WebRequestCheckCacheCommit(string url, Exception ex)
    {
        WebRequestCheckCacheCommit(ex);

        Monitor.Enter(MyWebRequestExceptions);
        try
        {
            MyWebRequestExceptions[url] = ex;
        }
        finally
        {
            Monitor.Exit(MyWebRequestExceptions);
        }

        return ex;
    }

    static bool WebRequestCheckCacheIsExpired(Exception ex)
    {
        // The expiry is kept in the exception's own Data under a fixed key. The single-argument
        // commit sets it to 10 seconds after the failure, in UTC.
        return (DateTime)ex.Data[StringTable.GetString(1247030253)] < DateTime.UtcNow;
    }

    static void WebRequestCheckCacheCommit(Exception ex)
    {
        ex.Data[StringTable.GetString(1247030253)] = DateTime.UtcNow.AddSeconds(10);
    }

    static void DoGetResponse(object data)
    {
        // Runs on the worker thread and only fills the state object, which FetchStream reads after
        // Join returns.
        WebRequestState d = (WebRequestState)data;

        try
        {
            d.SetResponse(d.GetRequest().GetResponse());
        }
        catch (Exception e)
        {
            d.SetException(e);
        }
    }
}
