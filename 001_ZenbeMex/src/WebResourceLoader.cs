/*
 * Downloads a URL into a MemoryStream. The request's GetResponse runs on a separate thread so that
 * the wait can be bounded by a Join timeout. A timeout or request error is stored per URL with an
 * expiry 10 seconds ahead, and later calls for that URL rethrow the same exception object until
 * the expiry passes. A fetch that gets past the checks removes the URL's entry. CreateRequest adds
 * browser-style headers and decompression settings to HTTP requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;


internal static class WebResourceLoader
{
	#region static

	private const int ExceptionCachingTimeSeconds = 10;

	/// <summary>
	/// Keyed by URL with "#picture" removed. Every access locks on the dictionary itself.
	/// </summary>
	private static readonly Dictionary<string, Exception> failedRequests = new Dictionary<string, Exception>();

	internal static Stream FetchStream(string url,int timeout)
	{
		// Every occurrence is removed, so the cache key and the request use the same cleaned URL.
		url = url.Replace("#picture", string.Empty);

		// Caching unavailable resources to prevent repeated waiting for response.
		// Throw cached exceptions if they are still actual.
		ThrowIfCached(url);

		WebRequest request = CreateRequest(url);
		// The same value bounds both the request and the thread Join, in milliseconds.
		request.Timeout = timeout;
		MemoryStream stream = new MemoryStream();

		Thread threadedFetchResult = new Thread(FetchResponse);
		WebRequestState internetInvokeArgs = new WebRequestState(request);
		threadedFetchResult.Start(internetInvokeArgs);
		// Checked in order: timeout, then error, then response. If the worker stored neither an
		// error nor a response, an empty stream is returned.
		if (!threadedFetchResult.Join(timeout))
			throw CacheException(url,new WebException(StringTable2.Lookup(-2076895639), WebExceptionStatus.Timeout));
		else if (internetInvokeArgs.GetError() != null)
			throw CacheException(url, internetInvokeArgs.GetError());
		else if (internetInvokeArgs.GetResponse() != null)
			using (Stream responseStream = internetInvokeArgs.GetResponse().GetResponseStream())
				StreamUtil.CopyStreamTo(responseStream, stream);
		// Rewinds the stream so the caller reads from the start, and drops any stale failure for
		// this URL.
		stream.Position = 0;
		ClearCached(url);
		return stream;
	}

	/// <summary>
	/// Non-HTTP requests are returned unchanged. HTTP requests get a user agent, gzip/deflate
	/// decompression and Accept headers.
	/// </summary>
	public static WebRequest CreateRequest(string url)
	{
		WebRequest request = WebRequest.Create(new Uri(url));
		if (request is HttpWebRequest httpWebRequest)
		{
			httpWebRequest.UserAgent = "Aspose Said Bot - (+https://products.aspose.com/crawling/webpages/faq/)";
			httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			httpWebRequest.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-shockwave-flash, */*";
			httpWebRequest.Headers.Add("Accept-Encoding", "gzip, deflate");
			return httpWebRequest;
		}
		return request;
	}

	/// <summary>
	/// Text made of the method and URI, a newline, each header as "name: value", then the
	/// decompression setting when it is not None.
	/// </summary>
	public static string DescribeRequest(HttpWebRequest request)
	{
		string result = request.Method + " " + request.RequestUri + Environment.NewLine;
		foreach (string headerName in request.Headers.AllKeys)
			result += headerName + ": " + request.Headers[headerName];

		if( request.AutomaticDecompression != DecompressionMethods.None)
			result += "Decompression-Method: " + request.AutomaticDecompression.ToString();

		return result;
	}

	/// <summary>
	/// The lookup happens under the lock and the throw happens outside it. An expired entry stays
	/// in the dictionary until it is overwritten or cleared.
	/// </summary>
	private static void ThrowIfCached(string url)
	{
		Exception exceptionToCheck;
		lock (failedRequests)
		{
			failedRequests.TryGetValue(url, out exceptionToCheck);
		}
		if (exceptionToCheck != null)
		{
			if (!IsExpired(exceptionToCheck))
				throw exceptionToCheck;
		}
	}

	private static void ClearCached(string url)
	{
		lock (failedRequests)
		{
			failedRequests.Remove(url);
		}
	}

	/// <summary>
	/// Stamps the expiry into exception.Data, stores the exception, and returns the same object so
	/// the caller can throw it.
	/// </summary>
	private static Exception CacheException(string url, Exception exception)
	{
		SetExpiration(exception);

		lock (failedRequests)
		{
			failedRequests[url] = exception;
		}

		return exception;
	}

	/// <summary>
	/// The key is the string "SetExpiration". Entries are stored only by CacheException, so each
	/// cached exception carries this stamp.
	/// </summary>
	private static bool IsExpired(Exception exception)
	{
		return (DateTime) exception.Data[nameof(SetExpiration)] < DateTime.UtcNow;
	}

	private static void SetExpiration(Exception exception)
	{
		exception.Data[nameof(SetExpiration)] = DateTime.UtcNow.AddSeconds(ExceptionCachingTimeSeconds);
	}

	/// <summary>
	/// Runs on the worker thread. Any exception is recorded in the shared state rather than
	/// escaping the thread.
	/// </summary>
	private static void FetchResponse(object state)
	{
		WebRequestState arg = (WebRequestState)state;
		try
		{
			arg.SetResult(arg.GetRequest().GetResponse());
		}
		catch (Exception ex)
		{
			arg.SetResult(ex);
		}
	}

	#endregion
}
