/*
 * Presents a window onto a shared base stream that starts at startOffset and keeps its own
 * position. Every Read and Write, under a shared lock, saves the base stream's position, moves it
 * to this wrapper's position plus the offset, does the operation and restores it. Several wrappers
 * over one base can therefore keep separate positions. A stream that is not already lockable is
 * loaded through ImageCache and owned, so that Dispose can release it back to the cache.
 */
using System;
using System.IO;

internal sealed class SynchronizedStreamWrapper : Stream, ISyncLocked, IDisposable
{
	private readonly bool ownsStream;
	private readonly Stream baseStream;
	private readonly object syncRoot;
	private readonly long startOffset;
	private long position;

	public SynchronizedStreamWrapper(Stream stream)
	{
		// Wrapping a wrapper reuses its base stream, so wrappers never nest.
		SynchronizedStreamWrapper wrapper = stream as SynchronizedStreamWrapper;
		if (wrapper != null)
		{
			stream = wrapper.GetBaseStream();
		}
		ISyncLocked syncLocked = stream as ISyncLocked;
		if (syncLocked != null)
		{
			syncRoot = syncLocked.SyncRoot;
		}
		else
		{
			// A stream without a lock object is replaced by the cache's version, whose SyncRoot is
			// then shared.
			stream = ImageCache.GetInstance().Load(stream);
			syncLocked = (ISyncLocked)stream;
			if (syncLocked != null)
			{
				syncRoot = syncLocked.SyncRoot;
			}
			ownsStream = true;
		}
		baseStream = stream;
	}

	public SynchronizedStreamWrapper(Stream stream, long offset)
		: this(stream)
	{
		startOffset = offset;
	}

	public override bool CanRead
	{
		get
		{
			lock (SyncRoot)
			{
				return baseStream.CanRead;
			}
		}
	}

	public override bool CanSeek
	{
		get
		{
			lock (SyncRoot)
			{
				return baseStream.CanSeek;
			}
		}
	}

	public override bool CanWrite
	{
		get
		{
			lock (syncRoot)
			{
				return baseStream.CanWrite;
			}
		}
	}

	public override long Length
	{
		get
		{
			lock (syncRoot)
			{
				// Length and SetLength convert between this window and the base stream by
				// subtracting or adding startOffset.
				return baseStream.Length - startOffset;
			}
		}
	}

	public override long Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}

	public Stream GetBaseStream()
	{
		return baseStream;
	}

	public object SyncRoot
	{
		get
		{
			return syncRoot;
		}
	}

	public override void Flush()
	{
		lock (syncRoot)
		{
			baseStream.Flush();
		}
	}

	/// <summary>
	/// Only the local position changes here. For example, End with offset -4, a base length of 100
	/// and startOffset 10 gives 86.
	/// </summary>
	public override long Seek(long offset, SeekOrigin origin)
	{
		switch (origin)
		{
		case SeekOrigin.Begin:
			Position = offset;
			break;
		case SeekOrigin.Current:
			Position = Position + offset;
			break;
		case SeekOrigin.End:
			Position = Length + offset;
			break;
		default:
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923742587));
		}
		return Position;
	}

	public override void SetLength(long value)
	{
		lock (syncRoot)
		{
			baseStream.SetLength(value + startOffset);
		}
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int read = 0;
		lock (syncRoot)
		{
			long savedPosition = baseStream.Position;
			baseStream.Position = Position + startOffset;
			read = baseStream.Read(buffer, offset, count);
			// Restoring the base stream's position keeps this read invisible to other users of the
			// same base.
			baseStream.Position = savedPosition;
		}
		Position = Position + read;
		return read;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		lock (syncRoot)
		{
			long savedPosition = baseStream.Position;
			baseStream.Position = Position + startOffset;
			baseStream.Write(buffer, offset, count);
			baseStream.Position = savedPosition;
		}
		Position = Position + count;
	}

	/// <summary>
	/// This hides rather than overrides Stream.Dispose, so the cache release runs only when Dispose
	/// is called through this type.
	/// </summary>
	public new void Dispose()
	{
		if (ownsStream)
		{
			SharedStream shared = baseStream as SharedStream;
			if (shared != null)
			{
				ImageCache.GetInstance().Release(shared);
			}
		}
		base.Dispose();
	}
}
