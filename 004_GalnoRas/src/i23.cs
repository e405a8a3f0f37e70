/*
 * Holds four helpers. One is a Slides resource callback that downloads http and https resources,
 * caches them, and skips hosts after a timeout. Another sends requests from one source id to each
 * pending target on a timer through a job queue. There is also a log hook that exists only in
 * DEBUG builds, and dictionary lookups that return null or a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Aspose.Slides;

internal sealed class ResourceLoadingHandler2 : IResourceLoadingCallback
{
	private readonly TimeSpan _timeout;

	private readonly GalnoRas.Viewer.Logging.ILogger _logger;

	private readonly List<string> _skippedHosts = new List<string>();

	/// <summary>
	/// Maps each URI that downloaded successfully to its bytes, so a repeat request is answered
	/// without downloading again.
	/// </summary>
	private readonly Dictionary<string, byte[]> _loadedResources = new Dictionary<string, byte[]>();

	public ResourceLoadingHandler2(TimeSpan timeout, GalnoRas.Viewer.Logging.ILogger logger)
	{
		_timeout = timeout;
		_logger = logger;
	}

	public ResourceLoadingAction ResourceLoading(IResourceLoadingArgs args)
	{
		string text = GetUri(args);
		string host = string.Empty;
		// The cache is checked before any parsing, so a cached URI is served even if its host was
		// later skipped.
		if (_loadedResources.TryGetValue(text, out var value))
		{
			args.SetData(value);
			return ResourceLoadingAction.UserProvided;
		}
		try
		{
			// If parsing fails, host stays empty and the host skip check below is bypassed.
			host = new Uri(text).Host;
		}
		catch
		{
			_logger.Warning($"Failed to extract host name from resource URI {text}.");
		}
		if (!string.IsNullOrEmpty(host) && _skippedHosts.Contains(host))
		{
			_logger.Trace($"Resource '{text}' loading is skipped.");
			return ResourceLoadingAction.Skip;
		}
		// Only non-empty URIs without an http or https scheme are skipped here. An empty URI falls
		// through to the download attempt.
		if (!string.IsNullOrEmpty(text) && !text.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) && !text.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase))
		{
			_logger.Trace($"Resource '{text}' loading is skipped.");
			return ResourceLoadingAction.Skip;
		}
		ResourceLoadingAction result;
		try
		{
			_logger.Trace($"Loading resource '{text}'.");
			byte[] data;
			using (Downloader downloader = new Downloader(_timeout))
			{
				data = downloader.bhtw(text);
			}
			_loadedResources.Add(text, data);
			args.SetData(data);
			result = ResourceLoadingAction.UserProvided;
		}
		catch (OperationCanceledException)
		{
			_logger.Warning($"Loading resource '{text}' has timed out.");
			// Only a timeout adds the host to the skip list, so later resources from that host are
			// skipped at once. Other failures skip only this URI.
			_skippedHosts.Add(host);
			result = ResourceLoadingAction.Skip;
		}
		catch (Exception)
		{
			_logger.Warning($"Loading resource '{text}' has failed.");
			result = ResourceLoadingAction.Skip;
		}
		return result;
	}

	private string GetUri(IResourceLoadingArgs args)
	{
		// Uri is preferred, and OriginalUri is used when Uri is null or empty.
		if (string.IsNullOrEmpty(args.Uri))
		{
			return args.OriginalUri;
		}
		return args.Uri;
	}
}

internal sealed class PendingRequestFlusher : IDisposable
{
	private readonly int _sourceId;

	private readonly JobQueue _queue;

	private readonly Timer _timer;

	private List<int> _pending;

	internal static int FlushPeriod = 5000;

	/// <summary>
	/// One minute.
	/// </summary>
	internal static TimeSpan DefaultFlushInterval = new TimeSpan(0, 1, 0);

	public PendingRequestFlusher(int length, JobQueue conversionDelegate)
	{
		_sourceId = length;
		_queue = conversionDelegate;
		// Due time and period of -1 leave the timer stopped until Requeue starts it.
		_timer = new Timer(new TimerCallback(OnTimer), null, -1, -1);
	}

	public void Dispose()
	{
		_timer.Dispose();
	}

	/// <summary>
	/// List.Remove drops only the first match. With pending [3, 7, 7] and source 7, the list
	/// becomes [3, 7], and every FlushPeriod (5000 ms) one request goes to 3 and one to 7. The list
	/// is kept by reference, so later changes by the caller show up in the next tick.
	/// </summary>
	public void Requeue(List<int> pending)
	{
		pending.Remove(_sourceId);
		_pending = pending;
		_timer.Change(FlushPeriod, FlushPeriod);
	}

	private void OnTimer(object state)
	{
		for (int i = 0; i < _pending.Count; i++)
		{
			int num = _pending[i];
			Send(num);
		}
	}

	private void Send(int target)
	{
		ContentStreamWriter2 input = new ContentStreamWriter2(_sourceId, 0, target, 0);
		_queue.bqfh(input);
	}
}

internal sealed class DebugLogger2
{
	/// <summary>
	/// Calls to this method are compiled only when the DEBUG symbol is defined at the call site.
	/// </summary>
	[Conditional("DEBUG")]
	public static void Write(string message)
	{
	}
}

internal static class CollectionExtensions2
{
	/// <summary>
	/// ContainsKey is checked before the indexer, so a missing key yields null instead of
	/// KeyNotFoundException.
	/// </summary>
	public static TValue GetValueOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
	{
		if (dictionary.ContainsKey(key))
		{
			return dictionary[key];
		}
		return null;
	}

	public static TValue GetSortedValueOrNull<TKey, TValue>(this SortedList<TKey, TValue> list, TKey key) where TValue : class
	{
		if (list.ContainsKey(key))
		{
			return list[key];
		}
		return null;
	}

	public static TValue GetStoreValueOrNull<TValue>(this FieldDictionary<TValue> store, string key) where TValue : class
	{
		if (store.ContainsKey(key))
		{
			return store[key];
		}
		return null;
	}

	/// <summary>
	/// Like the null-returning versions, but a missing key returns the supplied default, which lets
	/// value types be used.
	/// </summary>
	public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
	{
		if (dictionary.ContainsKey(key))
		{
			return dictionary[key];
		}
		return defaultValue;
	}

	public static TValue GetSortedValueOrDefault<TKey, TValue>(this SortedList<TKey, TValue> list, TKey key, TValue defaultValue)
	{
		if (list.ContainsKey(key))
		{
			return list[key];
		}
		return defaultValue;
	}

	public static TValue GetStoreValueOrDefault<TValue>(this FieldDictionary<TValue> store, string key, TValue defaultValue)
	{
		if (store.ContainsKey(key))
		{
			return store[key];
		}
		return defaultValue;
	}
}
