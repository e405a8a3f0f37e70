/*
 * Base for readers of PSD pixel data from a stream; it holds the stream, the header, the data
 * offset and the byte width of one row. Reads go through ReadExact, which holds the stream's
 * SyncRoot lock during the read. ReadExact throws PsdImageException on a short read and stores the
 * stream position that results. Subclasses implement Commit.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using System;
using System.Runtime.CompilerServices;
using System.Threading;

[Tag]
internal abstract class StreamPixelReader : IStreamPosition, ISynchronized
{
	private readonly StreamContainer streamContainer;

	private readonly PsdHeader header;

	private readonly long dataOffset;

	private readonly int rowStride;

	private long position;

	private readonly object syncLock = new object();

	[SpecialName]
	public virtual long GetOffset()
	{
		// Adds one row stride for every row of every channel to dataOffset: with a stride of 20, a
		// height of 100 and 3 channels, the result is dataOffset + 6000.
		return dataOffset + (long)rowStride * header.GetHeight() * header.GetChannels();
	}

	public abstract void Commit();

	protected StreamContainer GetStreamContainer()
	{
		return streamContainer;
	}

	protected PsdHeader GetFormat()
	{
		return header;
	}

	protected long GetDataOffset()
	{
		return dataOffset;
	}

	protected int GetRowStride()
	{
		return rowStride;
	}

	protected long GetPosition()
	{
		return position;
	}

	protected void SetPosition(long value)
	{
		position = value;
	}

	protected void ReadExact(byte[] buffer)
	{
		object syncRoot = streamContainer.SyncRoot;
		Monitor.Enter(syncRoot);
		try
		{
			if (streamContainer.Read(buffer) != buffer.Length)
			{
				throw new PsdImageException(StringDecoder.DecodeString(312970763));
			}
			position = GetStreamContainer().Position;
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}

	protected void ReadExact(byte[] buffer, int offset, int count)
	{
		object syncRoot = streamContainer.SyncRoot;
		Monitor.Enter(syncRoot);
		try
		{
			if (streamContainer.Read(buffer, offset, count) != count)
			{
				throw new PsdImageException(StringDecoder.DecodeString(312970763));
			}
			position = GetStreamContainer().Position;
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}

	internal StreamPixelReader(StreamContainer streamContainer, long dataOffset, PsdHeader format)
	{
		if (streamContainer == null)
		{
			throw new ArgumentNullException("streamContainer");
		}
		if (format == null)
		{
			throw new ArgumentNullException("format");
		}
		lock (streamContainer.SyncRoot)
		{
			this.streamContainer = streamContainer;
			position = streamContainer.Position;
		}
		header = format;
		this.dataOffset = dataOffset;
		// One-bit rows are rounded up to whole bytes, so width 10 gives (10+7)/8 = 2. Other depths
		// give width times bits divided by eight, so width 10 at 16 bits gives 20.
		if (header.GetBitDepth() == 1)
		{
			rowStride = (format.GetWidth() + 7) / 8;
		}
		else
		{
			rowStride = format.GetWidth() * header.GetBitDepth() / 8;
		}
	}

	public object SyncRoot
	{
		get
		{
			// Returns the stream's lock when a stream is present, so callers lock on the same
			// object as ReadExact.
			if (streamContainer != null)
			{
				return streamContainer.SyncRoot;
			}
			return syncLock;
		}
	}
}
