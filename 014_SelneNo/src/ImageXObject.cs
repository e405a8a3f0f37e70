/*
 * Writes one raster image as a content block. Its header carries width, height, color space, bits
 * per component, an optional color-key mask and an optional soft-mask reference. There are two
 * sources: encoded byte arrays, decoded through ImageWrapper in DecodeImageData, and an IImageData
 * streamed in PrepareSourceImage. When compression is Auto, a trial encoding picks whichever of
 * JPEG, Flate and FlatePngOptimum gives the fewest bytes. WriteImage fills the buffer and the
 * metrics, colorSpace and bitsPerComponent fields before it calls the base WriteContent.
 * CreateState and WriteHeaderFields read those fields.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class ImageXObject : ElementBase
{
	private IImageData sourceImage;

	/// <summary>
	/// Holds one encoded image per part. DecodeImageData writes the parts' pixels one after another
	/// and adds up their heights.
	/// </summary>
	private byte[][] imageBytes;

	private CropRegion cropRegion;

	private ImageKind2 compression;

	private ImageMetrics metrics;

	private PaintSource colorSpace;

	private int bitsPerComponent;

	private SoftMask softMask;

	/// <summary>
	/// Holds the RGB palette bytes for indexed images, three per entry. The writer is written right
	/// after the image content and then disposed.
	/// </summary>
	private ImageDataWriter2 paletteWriter;

	/// <summary>
	/// Number of palette entries. The indexed color-space entry writes this value minus one.
	/// </summary>
	private int paletteSize;

	/// <summary>
	/// Optional color-key range. When it is set, the header gets low/high pairs for red, green and
	/// blue.
	/// </summary>
	private readonly ColorRange colorKeyRange;

	internal ImageXObject(RenderContext3 ownerDocument, byte[] data, CropRegion filters, ColorRange encoding, RasterImageNode image)
		: base(ownerDocument)
	{
		// A single array is wrapped in a one-element jagged array so that both byte constructors
		// share the same preparation and decoding path.
		this.imageBytes = new byte[1][] { data };
		this.imageBytes = this.PrepareImageData(this.imageBytes);
		this.cropRegion = filters;
		this.compression = this.OwnerDocument.GetOptions().GetImageCompression();
		this.colorKeyRange = encoding;
		// A RasterImageNode's own kind overrides the compression option set for the whole
		// document.
		if (image != null)
		{
			this.compression = image.GetKind();
		}
		// For byte data, Auto is resolved at once by trial encoding. This relies on imageBytes
		// already being prepared above.
		if (this.compression == ImageKind2.Auto)
		{
			this.compression = this.ChooseCompression();
		}
	}

	/// <summary>
	/// For an IImageData source, compression keeps the document option here. Auto is resolved
	/// later, in PrepareSourceImage.
	/// </summary>
	internal ImageXObject(RenderContext3 ownerDocument, CropRegion filters, ColorRange encoding, IImageData image)
		: base(ownerDocument, GetEstimatedSize(image))
	{
		this.cropRegion = filters;
		this.compression = this.OwnerDocument.GetOptions().GetImageCompression();
		this.colorKeyRange = encoding;
		this.sourceImage = image;
	}

	internal ImageXObject(RenderContext3 ownerDocument, byte[][] data, CropRegion filters, ColorRange encoding, RasterImageNode image)
		: base(ownerDocument)
	{
		this.imageBytes = this.PrepareImageData(data);
		this.cropRegion = filters;
		this.compression = this.OwnerDocument.GetOptions().GetImageCompression();
		this.colorKeyRange = encoding;
		if (image != null)
		{
			this.compression = image.GetKind();
		}
		if (this.compression == ImageKind2.Auto)
		{
			this.compression = this.ChooseCompression();
		}
	}

	private static long GetEstimatedSize(IImageData image)
	{
		long result;
		if (image != null && image.GetIsTransparent())
		{
			// Uses four bytes per pixel with long arithmetic so that large sizes do not overflow
			// int. A 100 x 50 transparent image gives 20000; opaque images and null give 0.
			result = (long)image.GetHeight() * (long)image.GetWidth() * 4L;
		}
		else
		{
			result = 0L;
		}
		return result;
	}

	private byte[] PrepareImageData(byte[] data)
	{
		// Transparent pixels are filled and the image re-encoded only when replacement is on and a
		// color is set. JPEG stays JPEG and every other format becomes PNG. Otherwise the input
		// array comes back unchanged.
		if (this.GetOwnerDocument().GetOptions().IsReplaceTransparency() && this.GetOwnerDocument().GetOptions().GetTransparencyColor() != null)
		{
			using (ImageWrapper imageData = new ImageWrapper(data))
			{
				imageData.FillTransparentPixels(this.GetOwnerDocument().GetOptions().GetTransparencyColor());
				using (MemoryStream memoryStream = new MemoryStream())
				{
					if (imageData.GetFormat() == ContentKind.Jpeg)
					{
						imageData.Save(memoryStream, ContentKind.Jpeg);
					}
					else
					{
						imageData.Save(memoryStream, ContentKind.Png);
					}
					data = memoryStream.ToArray();
				}
			}
		}
		return data;
	}

	private byte[][] PrepareImageData(byte[][] data)
	{
		byte[][] array = new byte[data.Length][];
		for (int i = 0; i < data.Length; i++)
		{
			array[i] = this.PrepareImageData(data[i]);
		}
		return array;
	}

	private ImageKind2 ChooseCompression()
	{
		byte[] array = this.imageBytes[0];
		// When IsFlagSet is true, no trial is run: JPEG input keeps JPEG and anything else uses
		// Flate.
		if (this.OwnerDocument.IsFlagSet())
		{
			if (ImageFormatDetector.DetectFormat(array) != ContentKind.Jpeg)
			{
				return ImageKind2.Flate;
			}
			return ImageKind2.Jpeg;
		}
		ImageWrapper imageData = this.CreateImage(array);
		try
		{
			// The Flate PNG filter that CreateState builds reads metrics, colorSpace and
			// bitsPerComponent. The trial therefore sets these fields from the image and puts the
			// saved values back before returning.
			ImageMetrics savedMetrics = this.metrics;
			PaintSource savedColorSpace = this.colorSpace;
			int savedBitsPerComponent = this.bitsPerComponent;
			this.metrics = ImageMetrics.Create(imageData.GetWidth(), imageData.GetHeight(), (double)imageData.GetHorizontalResolution(), (double)imageData.GetVerticalResolution());
			PixelBlockData pixels = imageData.ExtractPixelData(false, false);
			this.colorSpace = PaintSource.FromKind(pixels.GetPixelFormat());
			this.bitsPerComponent = pixels.GetStride();
			// JPEG is the first candidate and wins ties. The raw pixels are then compressed with
			// Flate and with FlatePngOptimum, and a method replaces the current best only if it is
			// strictly smaller. For example, sizes 900, 700 and 700 pick Flate.
			ImageKind2 kind = ImageKind2.Jpeg;
			byte[] array2;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				imageData.SaveAsJpeg(memoryStream, this.OwnerDocument.GetOptions().GetJpegQuality());
				array2 = memoryStream.ToArray();
			}
			long num2 = this.MeasureCompressedLength(array2, kind);
			long num3 = this.MeasureCompressedLength(pixels.GetRawData(), ImageKind2.Flate);
			if (num3 < num2)
			{
				num2 = num3;
				kind = ImageKind2.Flate;
			}
			num3 = this.MeasureCompressedLength(pixels.GetRawData(), ImageKind2.FlatePngOptimum);
			if (num3 < num2)
			{
				kind = ImageKind2.FlatePngOptimum;
			}
			this.metrics = savedMetrics;
			this.colorSpace = savedColorSpace;
			this.bitsPerComponent = savedBitsPerComponent;
			return kind;
		}
		finally
		{
			if (imageData != null)
			{
				((IDisposable)imageData).Dispose();
			}
		}
	}

	private long MeasureCompressedLength(byte[] data, ImageKind2 codingType)
	{
		// Switches compression for a moment so that CreateState builds the filter for codingType.
		// The finally block restores it even if encoding throws. The result is the number of
		// compressed bytes.
		ImageKind2 previousCompression = this.compression;
		this.compression = codingType;
		FormatBase filter = this.CreateState();
		try
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (Stream stream = filter.WrapStream(memoryStream))
				{
					stream.Write(data, 0, data.Length);
				}
				return memoryStream.ToArray().LongLength;
			}
		}
		finally
		{
			this.compression = previousCompression;
		}
	}

	public override void WriteContent(IndexTableWriter writer)
	{
		try
		{
			this.WriteImage(writer);
		}
		catch (Exception)
		{
			throw;
		}
	}

	private void WriteImage(IndexTableWriter textWriter)
	{
		// Only an IImageData source is disposed here, and only after it has been written.
		bool flag = this.sourceImage != null;
		IImageData image = this.sourceImage;
		try
		{
			// Both paths return a count that becomes the image height. A zero result skips all
			// output.
			int num = (flag ? this.PrepareSourceImage() : this.DecodeImageData());
			if (num != 0)
			{
				// The height is replaced by the returned total, so multi-part byte data is
				// described as one image of the summed height. Width and resolutions stay those of
				// the last part.
				this.metrics = ImageMetrics.Create(this.metrics.GetWidth(), num, this.metrics.GetHorizontalResolution(), this.metrics.GetVerticalResolution());
				base.WriteContent(textWriter);
				// The palette and soft mask are separate objects. Each is written right after this
				// image's content and then cleared, so a later call does not write them again.
				if (this.paletteWriter != null)
				{
					this.paletteWriter.WriteTo(textWriter);
					this.paletteWriter.Dispose();
					this.paletteWriter = null;
				}
				if (this.softMask != null)
				{
					this.softMask.WriteContent(textWriter);
					this.softMask = null;
				}
			}
		}
		finally
		{
			if (flag && image != null)
			{
				image.Dispose();
			}
		}
	}

	private ImageWrapper CreateImage(byte[] data)
	{
		// Cropping happens only when the region has a positive component. Otherwise the whole
		// image is decoded.
		if (this.cropRegion != null && this.cropRegion.HasPositiveComponent())
		{
			return this.cropRegion.CropImage(data);
		}
		return new ImageWrapper(data);
	}

	private void WritePalette(ArgbColor[] palette)
	{
		// Any earlier palette writer is disposed first, because DecodeImageData may call this once
		// for each part.
		if (this.paletteWriter != null)
		{
			this.paletteWriter.Dispose();
		}
		this.paletteWriter = new ImageDataWriter2(this.OwnerDocument);
		this.paletteSize = palette.Length;
		// Alpha is dropped: each entry adds red, green and blue bytes, so 16 entries give 48
		// bytes.
		for (int i = 0; i < this.paletteSize; i++)
		{
			this.paletteWriter.WriteByte((byte)palette[i].GetRed());
			this.paletteWriter.WriteByte((byte)palette[i].GetGreen());
			this.paletteWriter.WriteByte((byte)palette[i].GetBlue());
		}
	}

	internal override FormatBase CreateState()
	{
		// Maps the current compression to a stream filter. The FlatePng kinds need
		// bitsPerComponent, metrics and colorSpace already set. None gives no filter. Any other
		// unlisted kind, including an unresolved Auto, throws.
		switch (this.compression)
		{
		case ImageKind2.Predictor:
		case ImageKind2.PredictorOptimum:
			return new PredictorFilter(this.compression, this.metrics);
		case ImageKind2.Flate:
			return new WrappingStreamFilter();
		case ImageKind2.Jpeg:
			return new WrappedStreamHandler();
		case ImageKind2.FlatePngOptimum:
		case ImageKind2.FlatePng:
		{
			FlateFilter flateFilter = new FlateFilter();
			flateFilter.SetBitsPerComponent(this.bitsPerComponent);
			flateFilter.SetColors(this.metrics.GetWidth());
			flateFilter.SetPredictor(this.colorSpace.GetRank());
			flateFilter.SetPngOptimum(this.compression == ImageKind2.FlatePngOptimum);
			return flateFilter;
		}
		case ImageKind2.None:
			return null;
		case ImageKind2.Deflate:
			return new DeflateFormat();
		default:
			throw new InvalidOperationException(StringTable.GetString(1522554127));
		}
	}

	internal override void WriteHeaderFields(IndexTableWriter writer)
	{
		writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522555805));
		writer.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522554322));
		writer.WriteEntry(StringTable.GetString(1522554305), this.metrics.GetWidth());
		writer.WriteEntry(StringTable.GetString(1522554292), this.metrics.GetHeight());
		if (this.colorKeyRange != null)
		{
			// Color-key values are ordered low then high for each channel, in the order red,
			// green, blue.
			int[] value = new int[6]
			{
				this.colorKeyRange.GetLow().GetRed(),
				this.colorKeyRange.GetHigh().GetRed(),
				this.colorKeyRange.GetLow().GetGreen(),
				this.colorKeyRange.GetHigh().GetGreen(),
				this.colorKeyRange.GetLow().GetBlue(),
				this.colorKeyRange.GetHigh().GetBlue()
			};
			writer.WriteEntry(StringTable.GetString(1522554298), value);
		}
		// A reference comparison against the shared texture instance picks the indexed form. That
		// form needs paletteWriter created and paletteSize set. For example, 256 entries write
		// 255.
		if (object.ReferenceEquals(this.colorSpace, PaintSource.GetTexture()))
		{
			writer.WriteEntry(StringTable.GetString(1522554286), string.Format(StringTable.GetString(1522554264), this.colorSpace.GetKey(), this.paletteSize - 1, this.paletteWriter.GetReference()));
		}
		else
		{
			writer.WriteEntry(StringTable.GetString(1522554286), string.Format(StringTable.GetString(1522540962), this.colorSpace.GetKey()));
		}
		writer.WriteEntry(StringTable.GetString(1522555118), this.bitsPerComponent);
		if (this.softMask != null)
		{
			writer.WriteEntry(StringTable.GetString(1522553977), this.softMask.GetReference());
		}
	}

	private int DecodeImageData()
	{
		int num = 0;
		for (int i = 0; i < this.imageBytes.Length; i++)
		{
			byte[] array = this.imageBytes[i];
			using (ImageWrapper imageData = this.CreateImage(array))
			{
				num += imageData.GetHeight();
				this.metrics = ImageMetrics.Create(imageData.GetWidth(), imageData.GetHeight(), (double)imageData.GetHorizontalResolution(), (double)imageData.GetVerticalResolution());
				// Indexed images get their palette written. JPEG is switched to Flate for them,
				// because the JPEG path throws on indexed pixels.
				if (imageData.GetPixelCategory() == PixelCategory.Indexed)
				{
					this.WritePalette(imageData.GetPalette());
					if (this.compression == ImageKind2.Jpeg)
					{
						this.compression = ImageKind2.Flate;
					}
				}
				this.WritePixels(imageData);
			}
		}
		return num;
	}

	[PortingFlag(true)]
	private void WritePixels(ImageWrapper image)
	{
		// The predictor kinds ask ExtractPixelData for encoded rows. Every kind other than JPEG
		// and the predictors writes plain raw rows.
		switch (this.compression)
		{
		case ImageKind2.Jpeg:
			this.WriteJpeg(image);
			break;
		case ImageKind2.Predictor:
		case ImageKind2.PredictorOptimum:
			this.WriteRaw(image, true);
			break;
		default:
			this.WriteRaw(image, false);
			break;
		}
	}

	private void WriteJpeg(ImageWrapper image)
	{
		image.SaveAsJpeg(this.GetBuffer(), this.OwnerDocument.GetOptions().GetJpegQuality());
		// When IsFlagSet is true, no soft mask is made and ExtractPixelData gets its alphaOnly
		// argument set.
		bool flag = !this.OwnerDocument.IsFlagSet();
		bool alphaOnly = !flag;
		PixelBlockData pixels = image.ExtractPixelData(false, alphaOnly);
		if (pixels.HasAlpha() && flag)
		{
			this.softMask = new SoftMask(this.OwnerDocument, pixels.GetAlphaData(), this.metrics.GetWidth(), this.metrics.GetHeight());
		}
		// Only color and grayscale JPEG output is supported, both at eight bits per component.
		// Indexed and any other category throw.
		switch (image.GetPixelCategory())
		{
		case PixelCategory.Color:
			this.colorSpace = PaintSource.GetPattern();
			this.bitsPerComponent = 8;
			break;
		case PixelCategory.Grayscale:
			this.colorSpace = PaintSource.GetSolid();
			this.bitsPerComponent = 8;
			break;
		case PixelCategory.Indexed:
		default:
			throw new InvalidOperationException(StringTable.GetString(1522553964));
		}
	}

	private void WriteRaw(ImageWrapper image, bool includeEncoding)
	{
		bool flag = !this.OwnerDocument.IsFlagSet();
		bool alphaOnly = !flag;
		PixelBlockData pixels = image.ExtractPixelData(includeEncoding, alphaOnly);
		// Pixel bytes go into this element's own buffer. colorSpace and bitsPerComponent are then
		// taken from the extracted pixel format.
		this.WriteBytes(pixels.GetRawData(), 0, pixels.GetRawData().Length);
		this.colorSpace = PaintSource.FromKind(pixels.GetPixelFormat());
		this.bitsPerComponent = pixels.GetStride();
		if (pixels.HasAlpha() && flag)
		{
			this.softMask = new SoftMask(this.OwnerDocument, pixels.GetAlphaData(), this.metrics.GetWidth(), this.metrics.GetHeight());
		}
	}

	private long MeasureCompressedLength(Stream stream, ImageKind2 codingType)
	{
		// The stream position is saved and restored in finally so that the same stream can be
		// measured again for the next method.
		long position = stream.Position;
		ImageKind2 previousCompression = this.compression;
		this.compression = codingType;
		FormatBase filter = this.CreateState();
		try
		{
			using (Stream stream2 = StreamUtils.CreateStream(stream.Length, false))
			{
				using (StreamEncoder encoder = (StreamEncoder)filter.WrapStream(stream2))
				{
					encoder.CopyFrom(stream);
					return encoder.Length;
				}
			}
		}
		finally
		{
			this.compression = previousCompression;
			stream.Position = position;
		}
	}

	private ImageKind2 ChooseSourceCompression(IImageData image)
	{
		if (this.OwnerDocument.IsFlagSet())
		{
			// With IsFlagSet, the choice depends only on the source format string: a match gives
			// JPEG, anything else gives Flate.
			if (!(image.GetFormat() == StringTable.GetString(1522884679)))
			{
				return ImageKind2.Flate;
			}
			return ImageKind2.Jpeg;
		}
		long val = 0L;
		// The sample size is a quarter of the width, at least 1. Width 10 gives 2, and width 3
		// gives 1.
		int num = image.GetWidth() / 4;
		if (num == 0)
		{
			num = 1;
		}
		ImageKind2 result = ImageKind2.Jpeg;
		Rectangle inputRectange = new Rectangle(0, 0, image.GetHeight(), num);
		// The sample's JPEG size is the baseline. Flate and FlatePngOptimum must be strictly
		// smaller to replace it, and the stream is rewound before they are measured.
		using (TempFileStream tempStream = new TempFileStream())
		{
			image.SaveRegion(tempStream, inputRectange, this.OwnerDocument.GetOptions().GetJpegQuality());
			val = tempStream.Length;
			result = ImageKind2.Jpeg;
		}
		using (Stream stream = StreamUtils.CreateStream(inputRectange.Width * inputRectange.Height * 4, true))
		{
			PaletteImageWriter paletteImageWriter = new PaletteImageWriter(stream, image.GetPalette(), image.GetIsIndexed());
			image.Draw(paletteImageWriter, inputRectange);
			stream.Position = 0L;
			this.metrics = ImageMetrics.Create(image.GetHeight(), num, image.GetHorizontalResolution(), image.GetVerticalResolution());
			this.bitsPerComponent = paletteImageWriter.GetRowCount();
			this.colorSpace = paletteImageWriter.ReadScanline();
			long num2 = this.MeasureCompressedLength(stream, ImageKind2.Flate);
			if (num2 < val)
			{
				val = num2;
				result = ImageKind2.Flate;
			}
			num2 = this.MeasureCompressedLength(stream, ImageKind2.FlatePngOptimum);
			if (num2 < val)
			{
				result = ImageKind2.FlatePngOptimum;
			}
		}
		return result;
	}

	private int PrepareSourceImage()
	{
		// Auto is resolved here for IImageData sources. Pixels are written before the palette,
		// because WritePixels sets colorSpace, which decides whether a palette is written.
		if (this.compression == ImageKind2.Auto)
		{
			this.compression = this.ChooseSourceCompression(this.sourceImage);
		}
		this.metrics = ImageMetrics.Create(this.sourceImage.GetHeight(), this.sourceImage.GetWidth(), this.sourceImage.GetHorizontalResolution(), this.sourceImage.GetVerticalResolution());
		this.WritePixels(this.sourceImage);
		if (this.sourceImage.GetPalette() != null && object.ReferenceEquals(this.colorSpace, PaintSource.GetTexture()))
		{
			this.WritePalette(this.sourceImage);
		}
		return this.sourceImage.GetWidth();
	}

	[PortingFlag(true)]
	private void WritePixels(IImageData image)
	{
		bool flag = false;
		switch (this.compression)
		{
		case ImageKind2.Jpeg:
			flag = this.WriteJpeg(image);
			break;
		case ImageKind2.Predictor:
		case ImageKind2.PredictorOptimum:
			flag = this.WriteRaw(image, true);
			break;
		default:
			flag = this.WriteRaw(image, false);
			break;
		}
		// Each writer reports whether the image has alpha. A soft mask built from the whole image
		// is added only then, and only when IsFlagSet is false.
		if (flag && !this.OwnerDocument.IsFlagSet())
		{
			this.softMask = new SoftMask(this.OwnerDocument, image);
		}
	}

	private bool WriteJpeg(IImageData image)
	{
		image.SaveWithQuality(this.GetBuffer(), this.OwnerDocument.GetOptions().GetJpegQuality());
		// Indexed sources take the GetSolid color space and all others GetPattern, both at eight
		// bits per component.
		this.colorSpace = (image.GetIsIndexed() ? PaintSource.GetSolid() : PaintSource.GetPattern());
		this.bitsPerComponent = 8;
		if (!this.OwnerDocument.IsFlagSet())
		{
			// A writer with no output stream and no palette scans the whole image in alpha-only
			// mode. Its flag tells the caller whether to build a soft mask.
			PaletteImageWriter paletteImageWriter = new PaletteImageWriter(null, null, false);
			paletteImageWriter.SetAlphaOnly(true);
			image.DrawAll(paletteImageWriter);
			return paletteImageWriter.IsSet();
		}
		return false;
	}

	private bool WriteRaw(IImageData image, bool includeEncoding)
	{
		StreamImageSourceBase source;
		// Plain rows go through PaletteImageWriter and predictor rows through PngPredictorWriter,
		// both writing into this element's buffer. The writer then supplies colorSpace and
		// bitsPerComponent.
		if (!includeEncoding)
		{
			source = new PaletteImageWriter(this.GetBuffer(), image.GetPalette(), image.GetIsIndexed());
		}
		else
		{
			source = new PngPredictorWriter(this.GetBuffer());
		}
		image.DrawAll(source);
		this.colorSpace = source.ReadScanline();
		this.paletteSize = ((image.GetPalette() != null) ? image.GetPalette().Length : 0);
		this.bitsPerComponent = source.GetRowCount();
		return ((IFlag)source).IsSet();
	}

	private void WritePalette(IImageData image)
	{
		int[] array = image.GetPalette();
		this.paletteWriter = new ImageDataWriter2(this.GetOwnerDocument());
		// Each int gives its bits 16-23, 8-15 and 0-7 as three bytes, and the top byte is ignored.
		// For example, 0x00FF8000 gives FF, 80 and 00.
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i];
			this.paletteWriter.WriteByte((byte)(num >> 16));
			this.paletteWriter.WriteByte((byte)(num >> 8));
			this.paletteWriter.WriteByte((byte)num);
		}
	}

	public override void Dispose()
	{
		// Releases the streamed source before the base cleanup runs.
		if (this.sourceImage != null)
		{
			this.sourceImage.Dispose();
		}
		base.Dispose();
	}
}
