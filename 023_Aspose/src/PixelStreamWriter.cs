/*
 * Turns ARGB pixel rows into palette index bytes and feeds them to an encoder, which writes its
 * encoded bytes back through WriteBytes into output. MapRegion converts rows either into one
 * buffer for the whole destination or, when the image's nbd() reports usage, into a fresh buffer
 * per region; Process passes already indexed bytes straight on. The remaining count shows when the
 * last pixels have arrived, and at that point buffered bytes are written and the encoder's Seek is
 * called.
 */
using System;

internal sealed partial class PixelStreamWriter : StreamBase, CoverageBase, IRegionMapper, IFlushable, IByteWriter, IProcessor
{
	private readonly ByteSource output;

	private readonly ColorPalette3 palette;

	private readonly ColorIndexMapper colorMapper;

	private readonly Block encoder;

	private readonly ImageRegion destination;

	private readonly ImageSource2 image;

	private readonly IItemSource<byte> rowBuffers;

	private readonly Color2 background;

	private readonly bool blendWithBackground;

	private byte[] buffer;

	private int position;

	private int remaining;

	public PixelStreamWriter(ImageSource2 image, ByteSource frame, ImageRegion destination, ImageOptions options)
	{
		this.image = image;
		ColorPalette3 obj = ((DirectoryBase)options).tGiFd();
		palette = obj;
		background = options.ColorProfile;
		blendWithBackground = !options.ColorProfile.jxg();
		output = new ByteSource(frame.KziFd());
		output.KziFv();
		int bitDepth = options.GetBitDepth();
		// A positive width selects a Yo encoder, which also receives the palette and the image's
		// transparent index; otherwise a plain Block is used.
		if (options.GetWidth() > 0)
		{
			int transparentIndex = -1;
			BlockInfo info = this.image as BlockInfo;
			if (info != null && info.noy() != null)
			{
				transparentIndex = info.noy().v();
			}
			encoder = new Yo(this, bitDepth, options.GetWidth(), palette, transparentIndex);
		}
		else
		{
			encoder = new Block((IFlushable)this, bitDepth);
		}
		encoder.Flush2();
		this.destination = destination;
		// Pixel count still expected: the product of destination.c() and destination.t(), reduced
		// by each row's length.
		remaining = destination.c() * destination.t();
		if (this.image.nbd().HasUsage())
		{
			rowBuffers = BufferFactory<byte>.Create(hu.ExactOrGreaterSize);
		}
		else
		{
			buffer = AllocationFactory.Get(AllocationMode.Standard).VViFv<byte>((long)(destination.c() * destination.t()));
			colorMapper = new ColorIndexMapper(obj);
		}
		N = new PixelFilter(this.image, this.destination, this, options, true, 0);
	}

	public void MapRegion(ImageRegion container, int[] pixelRow, Extent tagContext, Extent diTagContext)
	{
		if (rowBuffers != null)
		{
			MapRegionBuffered(container, pixelRow);
			return;
		}
		byte[] array = buffer;
		int num = position;
		ColorIndexMapper mapper = colorMapper;
		position = ConvertPixels(array, num, pixelRow, mapper);
		remaining -= pixelRow.Length;
		if (remaining == 0)
		{
			FlushPending(final: false);
		}
	}

	public void Process(ImageRegion container, byte[] pixels, Extent tagContext, Extent diTagContext)
	{
		encoder.Write(pixels, pixels.Length);
		remaining -= pixels.Length;
		if (remaining == 0)
		{
			encoder.Seek(destination.t());
		}
	}

	public void WriteBytes(byte[] bytes, int length)
	{
		output.KziFd(bytes, 0, length);
	}

	public void Flush()
	{
	}

	public void Flush(int level)
	{
	}

	public void Attach(ImageRegion container)
	{
		image.Render(container, N);
	}

	public void FlushPending(bool final)
	{
		// Same as !final || remaining > 0, so a final call does nothing once the last pixels have
		// already been flushed.
		if (!final || (final && remaining > 0))
		{
			N.ProcessRemainder();
			encoder.Write(buffer, position);
			encoder.Seek(destination.t());
		}
	}

	private int ConvertPixels(byte[] data, int pos, int[] pixels, ColorPalette3 converter)
	{
		// Fills data from pos with one index per pixel. Whenever the buffer fills, it is written
		// to the encoder and filling restarts at 0; the returned value is the next free position.
		int count = Math.Min(data.Length - pos, pixels.Length);
		int index = 0;
		int transparentIndex = -1;
		int transparentColor = 0;
		BlockInfo info = image as BlockInfo;
		int? transparent = info != null ? info.noz() : null;
		if (transparent.HasValue)
		{
			int value = transparent.GetValueOrDefault();
			// The stored index is used as is when info.npg() equals the converter palette;
			// otherwise the color from rFiFd() is looked up in the converter.
			transparentIndex = IfdHelpers.AreEqual(info.npg(), converter) ? (byte)value : (byte)converter.w0iFd(((ImageSource2)info).rFiFd());
		}
		else if (image.rFiFn())
		{
			transparentIndex = 0;
			transparentColor = image.rFiFd().jxc();
		}
		ICancelCheck cancel = CancelProvider.d();
		do
		{
			bool blend = blendWithBackground;
			int backgroundColor = background.jxc();
			if (transparentIndex == -1)
			{
				for (int i = 0; i < count; i++)
				{
					if (cancel != null && cancel.RViFd())
					{
						throw new ChainedException(ResourceStrings.GetString(-1405730447));
					}
					int color = blend ? BlendPixel(pixels[index++], backgroundColor) : NormalizeArgb(pixels[index++]);
					data[pos++] = (byte)converter.w0iFd(color);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					if (cancel != null && cancel.RViFd())
					{
						throw new ChainedException(ResourceStrings.GetString(-1405730447));
					}
					int color = blend ? BlendPixel(pixels[index++], backgroundColor) : NormalizeArgb(pixels[index++]);
					// Fully transparent pixels come out of BlendPixel or NormalizeArgb as 0, so
					// when transparentColor is 0 they map to the transparent index.
					data[pos++] = color == transparentColor ? (byte)transparentIndex : (byte)converter.w0iFd(color);
				}
			}
			if (data.Length - pos == 0)
			{
				encoder.Write(data, pos);
				pos = 0;
			}
			count = Math.Min(data.Length - pos, pixels.Length - index);
		}
		while (count > 0);
		return pos;
	}

	protected override void DisposeResources()
	{
		N.Dispose();
		output.Dispose();
		base.DisposeResources();
	}

	/// <summary>
	/// Zero alpha becomes 0, and any other alpha is forced to 255, so 0x80123456 becomes
	/// 0xFF123456.
	/// </summary>
	protected static int NormalizeArgb(int rgb)
	{
		if (rgb == 0 || rgb >> 24 == 0)
		{
			return 0;
		}
		return -16777216 | rgb;
	}

	/// <summary>
	/// Alpha 0 gives 0 and alpha 255 keeps the pixel. Any other alpha passes each channel with
	/// alpha, and the background channel with 255 - alpha, through ColorMath.d, sums the two, and
	/// returns an opaque color.
	/// </summary>
	protected static int BlendPixel(int rgb, int background)
	{
		int alpha = (rgb >> 24) & 0xFF;
		if (rgb == 0 || alpha == 0)
		{
			return 0;
		}
		if (alpha == 255)
		{
			return rgb;
		}
		int red = (rgb >> 16) & 0xFF;
		int green = (rgb >> 8) & 0xFF;
		int blue = rgb & 0xFF;
		red = ColorMath.d(red, alpha);
		green = ColorMath.d(green, alpha);
		blue = ColorMath.d(blue, alpha);
		int backgroundRed = ColorMath.d((background >> 16) & 0xFF, 255 - alpha);
		int backgroundGreen = ColorMath.d((background >> 8) & 0xFF, 255 - alpha);
		int backgroundBlue = ColorMath.d(background & 0xFF, 255 - alpha);
		red += backgroundRed;
		green += backgroundGreen;
		blue += backgroundBlue;
		return -16777216 | (red << 16) | (green << 8) | blue;
	}

	private void MapRegionBuffered(ImageRegion container, int[] pixelRow)
	{
		// Each region gets its own buffer, sized to the product of container.c() and
		// container.t(), and is converted with palette directly. Every region but the last is
		// written at once; the last goes through FlushPending.
		buffer = rowBuffers.GetItems(container.c() * container.t());
		position = 0;
		byte[] array = buffer;
		int num = position;
		ColorPalette3 converter = palette;
		position = ConvertPixels(array, num, pixelRow, converter);
		remaining -= pixelRow.Length;
		if (remaining == 0)
		{
			FlushPending(final: false);
			return;
		}
		encoder.Write(buffer, position);
	}
}
