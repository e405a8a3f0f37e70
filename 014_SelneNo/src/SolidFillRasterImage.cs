/*
 * Provides a 64-bit-per-pixel image whose storage, filled with one color, is created on demand.
 * The first call to GetPixelArray or GetPixelStream runs EnsureInitialized. That method asks
 * CreatePixelArray for an array and, only when it gets null, builds a stream that holds the fill
 * color once per pixel. After initialization one of pixels and stream is set, and the getter for
 * the other returns null. Disposal releases whichever one exists before the base class runs.
 */
using System;
using SelneNo;

internal abstract partial class SolidFillRasterImage : Argb32PixelBuffer, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader, IDisposableRaster
{
    /// <summary>
    /// The <see cref="Size"/> of the image.
    /// </summary>
	private readonly Size size;
	private readonly long fillColor;
	private StreamContainer stream;
	private RasterBuffer2<long> pixels;
	private bool initialized;
	/// <summary>
	/// With no color given, transparent is used, converted to the 64-bit form.
	/// </summary>
	protected SolidFillRasterImage(Size size) : this(size, ColorUtils.ArgbToWide(Color.Transparent.ToArgb()))
	{
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="SolidFillRasterImage" /> class.
    /// </summary>
    /// <param name="size">Initial image size.</param>
    /// <param name="argb64Color">Initial fill color.</param>
	protected SolidFillRasterImage(Size size, long argb64Color) : base(size, ColorUtils.WideToArgb(argb64Color))
	{
		this.size = size;
		this.fillColor = argb64Color;
    }

    public override int GetBitsPerPixel()
    {
        return 64;
    }
	public RasterBuffer2<long> GetPixelArray()
	{
		this.EnsureInitialized();
		return this.pixels;
	}
	public StreamContainer GetPixelStream()
	{
		this.EnsureInitialized();
		return this.stream;
	}
	
	public Size GetSize2()
	{
		return this.size;
	}

	protected override void ReleaseManagedResources()
	{
		if (this.pixels != null)
		{
			this.pixels.Dispose();
		}
		if (this.stream != null)
		{
			this.stream.Dispose();
		}
		base.ReleaseManagedResources();
	}
	public abstract override void Process(Rectangle rectangle, int[] pixels, Point start, Point end);
	public abstract void Process64(Rectangle rectangle, long[] pixels, Point start, Point end);
	private static StreamContainer CreateStream(int pixelCount, long color)
	{
		// The byte count is computed as a long at 8 bytes per pixel: a 10 by 10 image needs 800
		// bytes, written as 100 eight-byte copies.
		StreamContainer streamContainer = SelneNo.Cache.AllocateStream((long)pixelCount * 8);
		streamContainer.SeekBegin();
		// For color 0 no bytes are written.
		if (color != 0L)
		{
			byte[] bytes = System.BitConverter.GetBytes(color);
			while (streamContainer.Position < streamContainer.Length)
			{
				streamContainer.Write(bytes, 0, 8);
			}
			streamContainer.SeekBegin();
		}
		return streamContainer;
	}
	private void EnsureInitialized()
	{
		if (this.initialized)
		{
			return;
		}
		// Set before creation, so a failing CreatePixelArray or CreateStream is not retried on
		// later calls.
		this.initialized = true;
		this.pixels = this.CreatePixelArray(this.size, this.fillColor, this.Context());
		if (this.pixels == null)
		{
			int pixelCount = this.size.Width * this.size.Height;
			this.stream = SolidFillRasterImage.CreateStream(pixelCount, this.fillColor);
		}
	}
}
