/// <summary>
/// Base for readers that pull channel rows from a shared PSD stream, starting at a fixed base
/// offset and sizing rows and the total length from header values. The constructor records the
/// stream's current position. Each ReadExactly call reads under the stream's SyncRoot lock, throws
/// on a short read, and then refreshes that cached position.
/// </summary>
internal abstract class ChannelStreamReader : ILoadable, ISynchronizable
{
	private readonly Aspose.PSD.StreamContainer stream;
	private readonly PsdHeader2 layout;
	private readonly long baseOffset;
	private readonly int rowBytes;
	private long position;
	private readonly object fallbackSyncRoot = new object();

	internal ChannelStreamReader(Aspose.PSD.StreamContainer container, long offset, PsdHeader2 header)
	{
		if (container == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109617431));
		}
		if (header == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109617410));
		}
		// Taking the lock keeps the captured position from being read in the middle of another
		// reader's read on the same stream.
		lock (container.SyncRoot)
		{
			stream = container;
			position = container.Position;
		}
		layout = header;
		baseOffset = offset;
		if (layout.Depth() == 1)
		{
			// One-bit rows round up to whole bytes, so width 10 gives 2 bytes. Other depths give
			// width*depth/8, so width 10 at depth 16 gives 20 bytes.
			rowBytes = (header.Width() + 7) / 8;
			return;
		}
		rowBytes = header.Width() * layout.Depth() / 8;
	}

	public virtual long EndOffset()
	{
		// Example: base 100 with 20-byte rows, 50 rows and 3 channels ends at 100 + 20*150 = 3100.
		return baseOffset + rowBytes * (layout.Height() * layout.ChannelCount());
	}

	protected Aspose.PSD.StreamContainer BaseStream()
	{
		return stream;
	}

	protected PsdHeader2 Layout()
	{
		return layout;
	}

	protected long BaseOffset()
	{
		return baseOffset;
	}

	protected int RowBytes()
	{
		return rowBytes;
	}

	protected long Position()
	{
		return position;
	}

	protected void Position(long value)
	{
		position = value;
	}

	protected void ReadExactly(byte[] buffer)
	{
		lock (stream.SyncRoot)
		{
			if (stream.Read(buffer) != buffer.Length)
			{
				throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109617417));
			}
			position = BaseStream().Position;
		}
	}

	protected void ReadExactly(byte[] buffer, int offset, int count)
	{
		lock (stream.SyncRoot)
		{
			if (stream.Read(buffer, offset, count) != count)
			{
				throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109617417));
			}
			position = BaseStream().Position;
		}
	}

	public object SyncRoot
	{
		get
		{
			if (stream == null)
			{
				return fallbackSyncRoot;
			}
			return stream.SyncRoot;
		}
	}
}
