using System.IO;

/// <summary>
///     Implementation of <see cref="ImageStream" /> for
///     memory streams.
/// </summary>
[Codec(MarkerKind.Storage)]
internal sealed class PixelBuffer : ImageStream
{
	/// <summary>
	///     Writable flag.
	/// </summary>
	[Exposed(Order = 1)]
	private bool writable;

	/// <summary>
	///     Variable for current stream.
	/// </summary>
	private Stream currentStream;

	/// <summary>
	///     Initializes a new instance of PixelBuffer.
	/// </summary>
	[Constructor]
	public PixelBuffer()
		: this(new MemoryStream(), true)
	{
	}

	/// <summary>
	///     Initializes a new instance of PixelBuffer.
	/// </summary>
	/// <param name="stream"> The stream. </param>
	public PixelBuffer(Stream stream)
		: this(stream, false)
	{
	}

	/// <summary>
	///     Initializes a new instance of PixelBuffer.
	/// </summary>
	/// <param name="stream"> The stream. </param>
	/// <param name="writable"> True if the stream is writable. </param>
	public PixelBuffer(Stream stream, bool writable)
	{
		currentStream = stream;
		this.writable = writable;
	}

	/// <summary>
	///     Returns stream object.
	/// </summary>
	/// <returns> Stream in the storage. </returns>
	public Stream GetStream()
	{
		return currentStream;
	}

	/// <summary>
	///     Sets the stream object.
	/// </summary>
	/// <param name="value"> Stream object. </param>
	internal void SetStream(Stream value)
	{
		currentStream = value;
	}

	/// <summary>
	///     Returns the writable flag.
	/// </summary>
	/// <returns> Returns true if stream is writable. </returns>
	public bool IsWritable()
	{
		return writable;
	}

	/// <summary>
	///     Gets or sets the memory stream contents as a byte array.
	/// </summary>
	[Exposed(Order = 2)]
	private byte[] Bytes
	{
		get
		{
			// Returns a copy of the contents; changing the result does not change the stream.
			if(currentStream is MemoryStream)
			{
				return ((MemoryStream)currentStream).ToArray();
			}

			if(currentStream is StreamSlot)
			{
				var memoryStream = ((StreamSlot)currentStream).GetInnerStream() as MemoryStream;

				if(memoryStream != null)
				{
					return memoryStream.ToArray();
				}
			}

			// Streams that are not memory-backed yield null here and are exposed through
			// ExternalStream instead.
			return null;
		}

		set
		{
			// Null leaves the current stream unchanged.
			if(value != null)
			{
				// Wraps the array without copying it, so the stream cannot grow, and writes change
				// the array only when writable is set.
				currentStream = new MemoryStream(value, writable);

				var stream = currentStream as Stream;

				if(stream != null)
				{
					StreamSlot storage = null;
					// An existing slot for this stream gains a reference; otherwise the cache
					// opens a new slot, which replaces the current stream.
					var status = StreamSlot.TryGet(stream, out storage);

					if(status)
					{
						storage.AddReference();
					}
					else
					{
						storage = StreamCache.GetInstance().Open(currentStream);
					}

					currentStream = storage;
				}
			}
		}
	}

	/// <summary>
	///     Returns current stream if it is not memory stream.
	/// </summary>
	[Exposed(Order = 3)]
	private Stream ExternalStream
	{
		get
		{
			// Memory-backed data, direct or inside a slot, is exposed through Bytes.
			if(currentStream is MemoryStream)
			{
				return null;
			}

			if(currentStream is StreamSlot && ((StreamSlot)currentStream).GetInnerStream() is MemoryStream)
			{
				return null;
			}

			return currentStream;
		}

		set
		{
			// Null and bare memory streams are ignored, so memory data is set only through Bytes.
			if(value != null && !(value is MemoryStream))
			{
				currentStream = value;
			}
		}
	}

	/// <summary>
	///     Makes a data source that contains the current stream.
	/// </summary>
	/// <returns> Data source that contains the current stream. </returns>
	public override DataSource CreateDescriptor()
	{
		return new DataSource(currentStream, writable);
	}
}
