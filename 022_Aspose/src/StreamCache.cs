/*
 * Keeps one process-wide, reference-counted SynchronizedStream per underlying stream, keyed by
 * StreamIdentity. ReadFrom and ReadPacket return the shared wrapper and add a reference;
 * WritePacket drops one and removes the entry when the count reaches zero, so each read should be
 * paired with one WritePacket. ReleaseContainer does that release for a container's wrapped stream
 * and then disposes the container. Dictionary access happens under syncRoot, and ReleaseContainer
 * takes the container's SyncRoot first, then syncRoot inside WritePacket.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class StreamCache : IXmpReaderFactory
{
	private static IXmpReaderFactory instance;

	private Dictionary<SynchronizedStream.StreamIdentity, SynchronizedStream> streams = new Dictionary<SynchronizedStream.StreamIdentity, SynchronizedStream>();

	private object syncRoot = new object();

	protected StreamCache()
	{
	}

	public static IXmpReaderFactory GetInstance()
	{
		// Lazy creation publishes a single cache atomically, so racing threads share the same one.
		if (instance == null)
		{
			System.Threading.Interlocked.CompareExchange<IXmpReaderFactory>(ref instance, new StreamCache(), null);
		}
		return instance;
	}

	public SynchronizedStream ReadPacket(Stream stream)
	{
		return ReadFrom(stream, false);
	}

	public SynchronizedStream ReadFrom(Stream stream, bool disposeDuplicate)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109730408));
		}
		lock (syncRoot)
		{
			SynchronizedStream.StreamIdentity key = new SynchronizedStream.StreamIdentity(stream);
			SynchronizedStream entry;
			if (!streams.TryGetValue(key, out entry))
			{
				// ReleaseRef right after creation cancels the AddRef below, so a new entry ends
				// with the count its constructor set.
				entry = new SynchronizedStream(stream);
				entry.ReleaseRef();
				streams.Add(key, entry);
			}
			// An equal identity can belong to a different stream object; the cached wrapper is
			// returned either way, and disposeDuplicate only decides whether the caller's stream
			// is disposed.
			if (!stream.Equals(entry.GetBaseStream()))
			{
				if (disposeDuplicate)
				{
					stream.Dispose();
				}
			}
			entry.AddRef();
			return entry;
		}
	}

	public bool TryGet(Stream stream, out SynchronizedStream result)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109730199));
		}
		lock (syncRoot)
		{
			SynchronizedStream.StreamIdentity key = new SynchronizedStream.StreamIdentity(stream);
			return streams.TryGetValue(key, out result);
		}
	}

	public void WritePacket(SynchronizedStream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109730178));
		}
		lock (syncRoot)
		{
			Stream baseStream = stream.GetBaseStream();
			SynchronizedStream.StreamIdentity key = new SynchronizedStream.StreamIdentity(baseStream);
			SynchronizedStream entry;
			if (streams.TryGetValue(key, out entry))
			{
				entry.ReleaseRef();
				if (entry.GetRefCount() <= 0)
				{
					streams.Remove(key);
				}
			}
		}
	}

	public void ReleaseContainer(Aspose.PSD.StreamContainer container)
	{
		if (container != null && !container.Disposed)
		{
			lock (container.SyncRoot)
			{
				if (!container.IsStreamDisposedOnClose)
				{
					SynchronizedStream stream = null;
					if (SynchronizedStream.TryUnwrap(container, out stream))
					{
						GetInstance().WritePacket(stream);
					}
				}
				container.Dispose();
			}
		}
	}
}
