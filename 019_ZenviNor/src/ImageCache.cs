/*
 * Keeps one shared, reference-counted map from a stream's key to a SharedStream wrapper, so
 * streams with equal keys share one wrapper. Load finds or creates the entry and adds a reference.
 * The release method drops a reference and removes the entry at zero. ReleaseContainer passes a
 * container's shared stream to that release before disposing the container. One private lock
 * serializes every access to the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenviNor;

internal sealed class ImageCache : IStreamLoader3
{
	protected ImageCache()
	{
	}

	/// <summary>
	/// Lazy creation publishes a single instance atomically, so racing threads share the same one.
	/// </summary>
	public static IStreamLoader3 GetInstance()
	{
		IStreamLoader3 result;
		if ((result = ImageCache.instance) == null)
		{
			// CompareExchange stores the new cache only while the field is still null; a thread
			// that loses the race drops its object and re-reads the winner's.
			Interlocked.CompareExchange<IStreamLoader3>(ref ImageCache.instance, new ImageCache(), null);
			result = ImageCache.instance;
		}
		return result;
	}

	/// <summary>
	/// Returns true for an empty cache. Otherwise it logs the count and, only if that count changed
	/// since the last report, up to three keys in enumeration order, then returns false. The empty
	/// path returns before lastReportedCount is written.
	/// </summary>
	public bool ReportEntries()
	{
		lock (this.syncRoot)
		{
			int count = this.entries.Count;
			if (count == 0)
			{
				return true;
			}
			MessageBus.Broadcast(string.Format(ResourceStrings2.GetString(-923739083), count), LogLevel.Debug);
			if (this.lastReportedCount != count)
			{
				int index = 0;
				foreach (SharedStream.StreamKey key in this.entries.Keys)
				{
					if (index >= 3)
					{
						break;
					}
					string format = ResourceStrings2.GetString(-923739115);
					int number = index++;
					MessageBus.Broadcast(string.Format(format, number.ToString(), key.GetFileName(), key.GetStream()), LogLevel.Debug);
				}
			}
			this.lastReportedCount = count;
			return false;
		}
	}

	public SharedStream Load(Stream stream)
	{
		return this.Load(stream, false);
	}

	public SharedStream Load(Stream stream, bool disposeIfCached)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738684));
		}
		lock (this.syncRoot)
		{
			SharedStream.StreamKey key = new SharedStream.StreamKey(stream);
			SharedStream target;
			// A new wrapper gets one Release before the shared AddRef below, so a hit and a miss
			// both end with one AddRef from this call.
			if (!this.entries.TryGetValue(key, out target))
			{
				target = new SharedStream(stream);
				target.Release();
				this.entries.Add(key, target);
			}
			// The caller's stream is disposed only when disposeIfCached is set and it is not equal
			// to the inner stream of the entry its key matched; `&` evaluates both sides.
			if (!stream.Equals(target.GetInnerStream()) & disposeIfCached)
			{
				stream.Dispose();
			}
			target.AddRef();
			return target;
		}
	}

	public bool TryGetCached(Stream stream, out SharedStream shared)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738679));
		}
		bool result;
		lock (this.syncRoot)
		{
			SharedStream.StreamKey key = new SharedStream.StreamKey(stream);
			result = this.entries.TryGetValue(key, out shared);
		}
		return result;
	}

	/// <summary>
	/// Releases the entry found by the inner stream's key and removes it once its count is zero or
	/// below; a null inner stream or an unknown key changes nothing.
	/// </summary>
	public void __ncbe62e720d84386da6e639e8(SharedStream shared)
	{
		if (shared == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738658));
		}
		lock (this.syncRoot)
		{
			Stream stream = shared.GetInnerStream();
			if (stream == null)
			{
				return;
			}
			SharedStream.StreamKey key = new SharedStream.StreamKey(stream);
			SharedStream cached;
			if (this.entries.TryGetValue(key, out cached))
			{
				cached.Release();
				if (cached.GetRefCount() <= 0)
				{
					this.entries.Remove(key);
				}
			}
		}
	}

	/// <summary>
	/// Null or already disposed containers are ignored; the container is disposed whether or not it
	/// held a SharedStream to release.
	/// </summary>
	public void ReleaseContainer(StreamContainer container)
	{
		if (container != null && !container.Disposed)
		{
			lock (container.SyncRoot)
			{
				if (!container.IsStreamDisposedOnClose)
				{
					SharedStream shared;
					if (SharedStream.TryUnwrap(container, out shared))
					{
						ImageCache.GetInstance().__ncbe62e720d84386da6e639e8(shared);
					}
				}
				container.Dispose();
			}
		}
	}

	private static IStreamLoader3 instance;

	private int lastReportedCount;

	private Dictionary<SharedStream.StreamKey, SharedStream> entries = new Dictionary<SharedStream.StreamKey, SharedStream>();

	private object syncRoot = new object();
}
