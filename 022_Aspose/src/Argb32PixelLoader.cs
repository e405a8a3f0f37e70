internal abstract partial class Argb32PixelLoader : Aspose.PSD.DisposableObject, Aspose.PSD.IPartialArgb32PixelLoader, IInfoHolder
{
	private readonly Aspose.PSD.Size size;
	private readonly int fillColor;
	private Aspose.PSD.StreamContainer backingStream;
	private TiledBuffer<int> pixelBuffer;
	/// <summary>
	/// Read only by the first EnsureInitialized call, so changing it afterwards doesn't rebuild the
	/// buffer.
	/// </summary>
	private BlockKind options;
	private bool initialized;

	public abstract void Process(Aspose.PSD.Rectangle rectangle, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end);

	protected Argb32PixelLoader(Aspose.PSD.Size imageSize) : this(imageSize, Aspose.PSD.Color.Transparent.ToArgb())
	{
	}

	protected Argb32PixelLoader(Aspose.PSD.Size imageSize, int color)
	{
		size = imageSize;
		fillColor = color;
	}

	public TiledBuffer<int> GetPixelBuffer()
	{
		EnsureInitialized();
		return pixelBuffer;
	}

	public Aspose.PSD.StreamContainer GetBackingStream()
	{
		EnsureInitialized();
		return backingStream;
	}

	public Aspose.PSD.Size GetSize()
	{
		return size;
	}

	/// <summary>
	/// Falls back to BlockKind.qvg when no value has been set, so EnsureInitialized passes qvg
	/// rather than null.
	/// </summary>
	public BlockKind Options()
	{
		BlockKind current = options;
		if (current == null)
		{
			return BlockKind.qvg;
		}
		return current;
	}

	public void Options(BlockKind value)
	{
		options = value;
	}

	protected override void ReleaseManagedResources()
	{
		// Either member may be null: at most one is created, and neither exists before the first
		// getter call.
		if (pixelBuffer != null)
		{
			pixelBuffer.Dispose();
		}
		if (backingStream != null)
		{
			backingStream.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private static Aspose.PSD.StreamContainer CreateFilledStream(int pixelCount, int color)
	{
		// Widened to long before multiplying by 4 bytes per pixel, so 1,000,000,000 pixels give
		// 4,000,000,000 bytes without overflowing int.
		long byteCount = (long)pixelCount * 4;
		Aspose.PSD.StreamContainer container = Aspose.PSD.Cache.alug(byteCount);
		container.SeekBegin();
		// A zero color skips the fill. A nonzero color is written four bytes at a time, in machine
		// byte order, until the position reaches the length, and the position is then rewound.
		if (color != 0)
		{
			byte[] colorBytes = System.BitConverter.GetBytes(color);
			while (container.Position < container.Length)
			{
				container.Write(colorBytes, 0, 4);
			}
			container.SeekBegin();
		}
		return container;
	}

	private void EnsureInitialized()
	{
		if (initialized)
		{
			return;
		}
		// Set first, so every later call returns at once whatever the creation below does.
		initialized = true;
		pixelBuffer = CreateTiledBuffer(size, fillColor, Options());
		// When CreateTiledBuffer returns null, a stream of Width*Height ARGB values is used
		// instead, so 10x20 gives 200 pixels and 800 bytes.
		if (pixelBuffer == null)
		{
			int pixelCount = size.Width * size.Height;
			backingStream = CreateFilledStream(pixelCount, fillColor);
		}
	}
}
