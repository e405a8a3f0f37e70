/*
 * Converts a stream-backed image into ARGB ints through a colour converter. The constructor
 * proceeds only when the subclass accepts the stream, then wires the source bytes and a secondary
 * lookup table into the converter; IsDirty reports whether that happened. FillInts repeatedly has
 * the subclass pack a run of pixels into source bytes, converts them to BGR24 and writes ARGB back
 * into the same array. Dispose returns both byte sources to the shared pool.
 */
using System;
using System.IO;

internal abstract class ImageEncoderBase2 : IPixelBuffer, IDisposable
{
	private readonly ComponentBase converter;

	private readonly ByteSource sourceBytes;

	private readonly ByteSource lutBytes;

	private readonly DecodeOptions options;

	protected readonly PixelFormat2 DefaultColorSpace = PixelFormat2.GetBgr24();

	protected abstract PixelFormat2 GetColorSpace();

	protected abstract byte[] PackPixels(int[] pixels, int index, int count, byte[] buffer);

	protected abstract bool IsStreamSupported(Stream stream);

	/// <summary>
	/// IsStreamSupported and GetColorSpace run here, before any subclass constructor body, so
	/// overrides must not rely on subclass fields. For an unsupported stream, every field set below
	/// stays null and IsDirty is false.
	/// </summary>
	protected ImageEncoderBase2(Stream stream, DecodeOptions options, ImageRegion region, bool mode)
	{
		this.SetDirty(stream != null && this.IsStreamSupported(stream));
		if (!this.IsDirty)
		{
			return;
		}
		this.converter = new ComponentBase();
		this.sourceBytes = new ByteSource(stream);
		Stream lutStream = LutResources.LoadSecondaryLut().GetStream();
		this.lutBytes = new ByteSource(lutStream);
		bool isCmykSource = this.GetColorSpace() == PixelFormat2.GetCmyk32();
		bool invertCmyk = this.GetColorSpace() == PixelFormat2.GetCmyk32();
		this.converter.Initialize(this.sourceBytes, this.lutBytes, isCmykSource, invertCmyk);
		this.converter.SetMode(mode);
		this.options = options;
		this.Configure(region);
	}

	public bool IsDirty
	{
		get
		{
			return this.isDirty;
		}
	}

	private void SetDirty(bool value)
	{
		this.isDirty = value;
	}

	public void FillInts(int[] pixels, ImageRegion region)
	{
		// Each chunk is treated as one row of up to 2048 pixels. For example, 5000 pixels run as
		// chunks of 2048, 2048 and 904, and only the last, shorter chunk resizes both buffers and
		// reconfigures the converter. An empty array reaches no conversion.
		int chunkSize = Math.Min(pixels.Length, 2048);
		int sourceComponents = this.GetColorSpace().GetComponentCount();
		int sourceLength = chunkSize * sourceComponents;
		byte[] sourceBuffer = new byte[sourceLength];
		int targetComponents = PixelFormat2.GetBgr24().GetComponentCount();
		int targetLength = chunkSize * targetComponents;
		byte[] targetBuffer = new byte[targetLength];
		ImageRegion chunkRegion = new ImageRegion(0, 0, chunkSize, 1);
		this.Configure(chunkRegion);
		int index = 0;
		while (index < pixels.Length)
		{
			int count = Math.Min(chunkSize, pixels.Length - index);
			if (count != chunkSize)
			{
				sourceLength = count * sourceComponents;
				Array.Resize<byte>(ref sourceBuffer, sourceLength);
				targetLength = count * targetComponents;
				Array.Resize<byte>(ref targetBuffer, targetLength);
				chunkRegion.SetWidth(count);
				this.Configure(chunkRegion);
			}
			// The pixels array is both input and output, so each chunk is packed before its slots
			// are overwritten.
			this.PackPixels(pixels, index, count, sourceBuffer);
			this.converter.Convert(chunkRegion, sourceBuffer, 0, targetBuffer, 0);
			this.PackRgbToArgb(pixels, index, targetBuffer);
			index += count;
		}
	}

	public void FillLongs(long[] pixels, ImageRegion region)
	{
		throw new NotSupportedException();
	}

	public void Dispose()
	{
		if (this.sourceBytes != null)
		{
			StreamPool pool = StreamPool.GetInstance();
			pool.Release(this.sourceBytes);
			pool.Release(this.lutBytes);
		}
	}

	protected virtual void PackRgbToArgb(int[] pixels, int index, byte[] rgb)
	{
		// Bytes are read in B, G, R order, three at a time to match BGR24, so byte i becomes blue.
		int step = this.DefaultColorSpace.GetComponentCount();
		int i = 0;
		while (i < rgb.Length)
		{
			// Alpha is forced to 255; rgb[i + 2] goes to the red position.
			pixels[index++] = -16777216 | rgb[i + 2] << 16 | rgb[i + 1] << 8 | rgb[i];
			i += step;
		}
	}

	/// <summary>
	/// Configures the converter for the region's width and height, with row strides of width times
	/// component count for both the source and the BGR24 target. Without options, the profile is
	/// null and the intent is default.
	/// </summary>
	private void Configure(ImageRegion region)
	{
		object profile = null;
		RenderingIntent intent = default(RenderingIntent);
		if (this.options != null)
		{
			profile = this.options.Profile;
			intent = this.options.Intent;
		}
		this.converter.Setup(region.GetWidth(), region.GetHeight(), region.GetWidth() * this.GetColorSpace().GetComponentCount(), null, this.GetColorSpace(), region, null, this.DefaultColorSpace, region.GetWidth() * this.DefaultColorSpace.GetComponentCount(), default(ScanMode), null, null, 0, profile, intent);
	}

	private bool isDirty;
}
