using System;
using System.Linq;

/// <summary>
/// Holds one channel resampled to a fixed width and height. The buffer has one byte per pixel until
/// ResampleTo runs.
/// </summary>
sealed class ResampledChannel
{
	#region Fields

	private int top;
	private int left;
	private int factor;
	private ChunkedByteArray pixelBuffer;
	private Aspose.PSD.Rectangle bounds;

	#endregion Fields


	#region Constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="ResampledChannel"/> class.
	/// </summary>
	/// <param name="top">The top.</param>
	/// <param name="left">The left.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="factor">The factor</param>
	public ResampledChannel(int top, int left, int width, int height, int factor)
	{
		this.top = top;
		this.left = left;
		this.factor = factor;
		this.SetBounds(new Aspose.PSD.Rectangle(0, 0, width, height));
		this.SetPixelBuffer(new ChunkedByteArray(this.GetBounds().Width * this.GetBounds().Height));
	}

	#endregion Constructors

	#region Properties

	/// <summary>
	/// Gets the sampled map.
	/// </summary>
	public ChunkedByteArray GetPixelBuffer()
	{
		return this.pixelBuffer;
	}

	/// <summary>
	/// Sets the sampled map.
	/// </summary>
	/// <param name="value">The value.</param>
	public void SetPixelBuffer(ChunkedByteArray value)
	{
		this.pixelBuffer = value;
	}

	#endregion Properties

	#region Public

	/// <summary>
	/// Gets the rectangle.
	/// </summary>
	/// <returns></returns>
	public Aspose.PSD.Rectangle GetBounds()
	{
		return this.bounds;
	}
	#endregion Public

	/// <summary>
	/// Sets the bounds.
	/// </summary>
	/// <param name="value">The value.</param>
	private void SetBounds(Aspose.PSD.Rectangle value)
	{
		this.bounds = value;
	}

	#region CreateSampled
	private ChunkedByteArray Resample(ChunkedByteArray data, int sw, int sh, int tw, int th)
	{
		// This function performs bilinear interpolation
		int x, y;
		float cellx, celly;
		int i;
		ChunkedByteArray result = new ChunkedByteArray(tw * th);

		// The steps divide (source - 1) by the target size, so that the last sample stays below
		// the final source column and row. For example, sw=5 and tw=4 give stepX=1, so the sampled
		// positions are 0 to 3.
		float stepX = (float)(sw - 1) / tw;
		float stepY = (float)(sh - 1) / th;

		// A source width or height of 1 keeps the right or lower neighbour on the same pixel.
		int dx = sw > 1 ? 1 : 0;
		int dy = sh > 1 ? sw : 0;

		int j = 0;

		for (y = 0; y < th; y++)
		{
			for (x = 0; x < tw; x++)
			{
				int posX = (int)(stepX * x);
				int posY = (int)(stepY * y);

				cellx = stepX * x - posX;
				celly = stepY * y - posY;

				// The four neighbours read are i, i+dx, i+dy and i+dy+dx.
				i = posY * sw + posX;

				// Values are centred on zero before they are weighted and shifted back afterwards.
				// The four weights add up to one, so the result equals the plain blend.
				double res = (data[i] / 255.0 - 0.5) * (1 - cellx) * (1 - celly) +
					 (data[i + dx] / 255.0 - 0.5) * cellx * (1 - celly) +
					 (data[i + dy] / 255.0 - 0.5) * celly * (1 - cellx) +
					 (data[i + dy + dx] / 255.0 - 0.5) * (cellx * celly);

				// The result is clamped to 0..255 before the cast, and the cast truncates rather
				// than rounds.
				result[j++] = (byte)Math.Max(0, Math.Min(255, (res + 0.5) * 255));
			}
		}

		return result;
	}


	/// <summary>
	/// Creates the sampled map.
	/// </summary>
	public void ResampleTo(Aspose.PSD.Rectangle sourceBounds, ChunkedByteArray sourceMap)
	{
		// Samples wider than one byte are packed first and unpacked afterwards, so Resample always
		// works on one byte per pixel.
		if (PsdStringIO.GetBytesPerSample(factor) > 1)
			sourceMap = ColorConverter2.PackPixels(sourceMap, factor);

		ChunkedByteArray srcBuf = sourceMap;
		int srcW = sourceBounds.Width;
		int srcH = sourceBounds.Height;
		var destBounds = this.GetBounds();
		int destW = destBounds.Width;
		var destBounds1 = this.GetBounds();
		int destH = destBounds1.Height;
		var buf = Resample(srcBuf, srcW, srcH, destW, destH);

		if (PsdStringIO.GetBytesPerSample(factor) > 1)
			buf = ColorConverter2.UnpackPixels(buf, factor);

		this.SetPixelBuffer(buf);
	}

	#endregion CreateSampled
}
