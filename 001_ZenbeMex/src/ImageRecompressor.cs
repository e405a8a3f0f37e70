/*
 * Crops, optionally downsamples and re-encodes source image bytes into a stream, and records the
 * palette, alpha bytes, color converter, bit depth and canvas size that the matching encoder from
 * CreateEncoder needs. The two factories fill a settings object, and the constructor settles the
 * output mode before any pixel work. Add transforms before WriteOutput, because GetTargetSize
 * reads them while the bitmap is prepared. Call WriteOutput before CreateEncoder or the getters,
 * since encoding fills the fields they return. Encode may still change the mode, so CreateEncoder
 * can see a different mode from the one chosen at construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class ImageRecompressor
{
	private readonly byte[] sourceBytes;

	private readonly CropMargins cropMargins;

	private readonly say settings;

	private ImageData3 imageData;

	private ColorValue[] palette;

	private ColorConverterBase colorConverter;

	private int bitDepth;

	private byte[] alphaChannel;

	/// <summary>
	/// True only when PrepareBitmap hands back the decoded source bitmap itself; its finally block
	/// reads this to decide whether that bitmap is disposed.
	/// </summary>
	private bool keepsSourceBitmap;

	/// <summary>
	/// Set in GetTargetSize as pixels per UnitConverter4.dorr unit of the largest placed scale;
	/// both stay 0 when there are no transforms or dvzs() is false.
	/// </summary>
	private double horizontalDensity;

	private double verticalDensity;

	/// <summary>
	/// Set when encoding alters pixel values (flattening or premultiplying); callers read it
	/// through HasChanges and may override it with SetModified.
	/// </summary>
	private bool modified;

	private readonly List<AffineMatrix> transforms = new List<AffineMatrix>();

	private ImageRecompressor(byte[] data, CropMargins margins, say options)
	{
		this.sourceBytes = data;
		this.cropMargins = margins;
		this.settings = options;
		// With dvzy() set the mode is forced to dvtu, after WarnUnsupportedFormat has read the
		// earlier mode. Otherwise dvts is resolved by sniffing the bytes: BlockKind3.azad gives
		// dvtn and anything else gives dvtu.
		if (this.settings.dvzy())
		{
			this.WarnUnsupportedFormat();
			this.settings.dvzq(gbd.dvtu);
		}
		else if (this.settings.dvzq() == gbd.dvts)
		{
			this.settings.dvzq(((ByteTransform.abom(this.sourceBytes) == BlockKind3.azad) ? gbd.dvtn : gbd.dvtu));
		}
	}

	internal static ImageRecompressor CreateFromRequest(ExportContext6 context, byte[] data, CropMargins margins)
	{
		say options = new say();
		options.dvzq(context.GetExportOptions().clnz());
		options.dvzq(context.GetExportOptions().cloa());
		options.dvzr(context.GetTheme().dfew());
		options.dvzq(context.GetExportOptions().clob().etmq());
		options.dvzr(context.GetExportOptions().clob().etmr());
		options.dvzt(context.GetExportOptions().clob().etms());
		options.dvzq(context.GetExportOptions().evcc());
		// The fixed DiagnosticCode differs between the factories (dvuf here, dvul for metadata),
		// so warnings logged later can be told apart.
		options.dvzq(DiagnosticCode.dvuf);
		options.dvzu(context.GetExportOptions().clou());
		options.dvzt(context.GetExportOptions().clot() == myz.dvss);
		options.dvzs(context.GetExportOptions().cloy());
		return new ImageRecompressor(data, margins, options);
	}

	/// <summary>
	/// Sets fewer options than CreateFromRequest; anything not set keeps the default of a new say,
	/// including dvzs(), which decides whether transforms affect the target size.
	/// </summary>
	internal static ImageRecompressor CreateFromMetadata(nxf source, byte[] data, CropMargins margins)
	{
		say options = new say();
		options.dvzq(source.dajg().enef());
		options.dvzq(source.dajg().evcc());
		options.dvzq(DiagnosticCode.dvul);
		options.dvzu(false);
		return new ImageRecompressor(data, margins, options);
	}

	public void AddTransform(AffineMatrix transform)
	{
		this.transforms.Add(transform);
	}

	internal void WriteOutput(System.IO.Stream output)
	{
		using (Bitmap2 bitmap = this.PrepareBitmap())
		{
			// The canvas size comes from the prepared bitmap, so it reflects crop and downsample,
			// not the source dimensions.
			this.imageData = ImageData3.evuz(bitmap.bhul(), bitmap.bhum(), bitmap.bhun(), bitmap.bhuo());
			this.Encode(bitmap, output);
		}
	}

	private Bitmap2 PrepareBitmap()
	{
		Bitmap2 bitmap = null;
		try
		{
			bitmap = new Bitmap2(this.sourceBytes);
			bool crop = this.cropMargins != null && this.cropMargins.HasPositive();
			ImageData3 info = ByteTransform.abon(this.sourceBytes);
			// The crop works on the size reported by ByteTransform.abon for the raw bytes rather
			// than on the decoded bitmap.
			Rectangle bounds = (crop ? this.cropMargins.CropRect(new Rectangle(Point.Empty, info.evvp())) : new Rectangle(Point.Empty, info.evvp()));
			Size targetSize;
			// GetTargetSize must run first because it sets the densities that ShouldDownsample
			// compares with dvzu().
			bool downsample = this.ShouldDownsample(bounds.Size, targetSize = this.GetTargetSize(bounds.Size), bitmap);
			targetSize = (downsample ? targetSize : bounds.Size);
			// With neither crop nor downsample the source bitmap is returned as is, and the flag
			// keeps the finally block from disposing it.
			if (!crop && !downsample)
			{
				this.keepsSourceBitmap = true;
				return bitmap;
			}
			// When only cropping, targetSize equals bounds.Size, so efjc copies the region without
			// scaling.
			Bitmap2 result = bitmap.efjc(bounds, targetSize, bitmap.bhun(), bitmap.bhuo());
			this.keepsSourceBitmap = false;
			return result;
		}
		finally
		{
			if (bitmap != null && !this.keepsSourceBitmap)
			{
				bitmap.Dispose();
			}
		}
	}

	/// <summary>
	/// Each transform maps the unit square, so corner 0 to 1 gives the x scale and corner 0 to 3
	/// the y scale, and the largest over all transforms wins. Example: width 2000 with
	/// dorr(maxScaleX) = 10 gives density 200; dvzt() = 150 gives ratio 0.75 and width adyo(1500).
	/// A ratio of 1 or more keeps the size, so images are never enlarged.
	/// </summary>
	private Size GetTargetSize(Size size)
	{
		if (this.transforms.Count == 0 || !this.settings.dvzs())
		{
			return size;
		}
		double maxScaleX = 0.0;
		double maxScaleY = 0.0;
		foreach (AffineMatrix transform in this.transforms)
		{
			PointF[] corners = transform.GetCorners(new RectangleF(0f, 0f, 1f, 1f));
			double scaleX = (double)GeometryHelper2.PointDistance(corners[0], corners[1]);
			double scaleY = (double)GeometryHelper2.PointDistance(corners[0], corners[3]);
			maxScaleX = ((scaleX > maxScaleX) ? scaleX : maxScaleX);
			maxScaleY = ((scaleY > maxScaleY) ? scaleY : maxScaleY);
		}
		this.horizontalDensity = (double)size.Width / UnitConverter4.dorr(maxScaleX);
		this.verticalDensity = (double)size.Height / UnitConverter4.dorr(maxScaleY);
		double ratioX = this.settings.dvzt() / this.horizontalDensity;
		double ratioY = this.settings.dvzt() / this.verticalDensity;
		int width = ((!(ratioX < 1.0)) ? size.Width : MathUtil.adyo((double)size.Width * ratioX));
		int height = ((!(ratioY < 1.0)) ? size.Height : MathUtil.adyo((double)size.Height * ratioY));
		return new Size(width, height);
	}

	private bool ShouldDownsample(Size sourceSize, Size targetSize, Bitmap2 bitmap)
	{
		// With no transforms both densities are 0, so any nonzero dvzu() rules out downsampling.
		if (this.settings.dvzu() != 0 && (this.horizontalDensity <= (double)this.settings.dvzu() || this.verticalDensity <= (double)this.settings.dvzu()))
		{
			return false;
		}
		ColorFormat2 format = bitmap.efjg();
		int sourceFactor;
		int targetFactor;
		// The factors weight pixel counts per format; dvte is weighted 1 as source but 3 as
		// target, since resampling it yields a three-weighted result.
		switch (format)
		{
		case ColorFormat2.dvtd:
			sourceFactor = 3;
			targetFactor = 3;
			break;
		case ColorFormat2.dvtf:
			sourceFactor = 1;
			targetFactor = 1;
			break;
		case ColorFormat2.dvte:
			sourceFactor = 1;
			targetFactor = 3;
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247105883));
		}
		// The saving must exceed 76800 weighted units. Example: 1000x1000 at 3 is 3,000,000;
		// 800x800 at 3 plus 76800 is 1,996,800, which is smaller, so the trial in
		// IsSmallerWhenResampled runs.
		if (targetSize.Width * targetSize.Height * targetFactor + 76800 >= sourceSize.Width * sourceSize.Height * sourceFactor)
		{
			return false;
		}
		return this.IsSmallerWhenResampled(sourceSize, targetSize, bitmap);
	}

	/// <summary>
	/// Only in mode dvtn with a copyable original does a trial encode at quality dvzr() run; if it
	/// comes out longer than the source bytes, copying the original is kept. All other cases return
	/// true.
	/// </summary>
	private bool IsSmallerWhenResampled(Size sourceSize, Size targetSize, Bitmap2 bitmap)
	{
		if (this.settings.dvzq() == gbd.dvtn && this.CanCopyOriginal(bitmap))
		{
			using (Bitmap2 resampled = bitmap.efjc(new Rectangle(Point.Empty, sourceSize), targetSize, bitmap.bhun(), bitmap.bhuo()))
			{
				MemoryStream memoryStream = new MemoryStream();
				try
				{
					resampled.efjc(memoryStream, this.settings.dvzr());
					if (memoryStream.Length > this.sourceBytes.Length)
					{
						return false;
					}
				}
				finally
				{
					((IDisposable)memoryStream).Dispose();
				}
			}
		}
		return true;
	}

	private void Encode(Bitmap2 bitmap, System.IO.Stream output)
	{
		// A dvte bitmap never takes the dvtn path; switching the shared settings here also makes
		// CreateEncoder pick the matching encoder.
		if (bitmap.efjg() == ColorFormat2.dvte && this.settings.dvzq() == gbd.dvtn)
		{
			this.settings.dvzq(gbd.dvtu);
		}
		switch (this.settings.dvzq())
		{
		case gbd.dvtn:
			this.EncodeAsJpeg(bitmap, output);
			break;
		case gbd.dvto:
		case gbd.dvtp:
			this.EncodeTexture(bitmap, true, output);
			break;
		default:
			this.EncodeTexture(bitmap, false, output);
			break;
		}
	}

	private void EncodeAsJpeg(Bitmap2 bitmap, System.IO.Stream output)
	{
		// Three outcomes: without efjf() the pixels go out directly; with dvzv() false a warning
		// is logged and the image is flattened onto azgn; otherwise the alpha bytes are kept and
		// the image is flattened onto azbo only when dvzz() is set.
		if (!bitmap.efjf())
		{
			this.EncodeDirect(bitmap, output);
		}
		else if (!this.settings.dvzv())
		{
			this.WarnTransparencyLost();
			this.EncodeFlattened(bitmap, output, ColorValue.azgn);
		}
		else
		{
			this.alphaChannel = ImageRecompressor.ExtractAlpha(bitmap);
			if (this.alphaChannel != null && this.settings.dvzz())
			{
				this.EncodeFlattened(bitmap, output, ColorValue.azbo);
			}
			else
			{
				this.EncodeDirect(bitmap, output);
			}
		}
	}

	/// <summary>
	/// Returns null unless the bitmap is dvtd and efjf() is true.
	/// </summary>
	private static byte[] ExtractAlpha(Bitmap2 bitmap)
	{
		if (bitmap.efjg() != ColorFormat2.dvtd)
		{
			return null;
		}
		if (!bitmap.efjf())
		{
			return null;
		}
		return bitmap.efjj();
	}

	/// <summary>
	/// Converter and bit depth are fixed to dbfm and 8 whatever the bitmap format, since the
	/// flattened output is always written that way.
	/// </summary>
	private void EncodeFlattened(Bitmap2 bitmap, System.IO.Stream output, ColorValue background)
	{
		ByteTransform.abom(bitmap, output, background, this.settings.dvzr());
		this.colorConverter = ColorConverterBase.dbfm();
		this.bitDepth = 8;
		this.modified = true;
	}

	private void EncodeDirect(Bitmap2 bitmap, System.IO.Stream output)
	{
		// Copying the original bytes avoids a lossy second encode; CanCopyOriginal requires, among
		// other things, quality dvzr() of exactly 100.
		if (this.CanCopyOriginal(bitmap))
		{
			output.Write(this.sourceBytes, 0, this.sourceBytes.Length);
		}
		else
		{
			bitmap.efjc(output, this.settings.dvzr());
		}
		// dvte never reaches this switch, because Encode moves dvte bitmaps off the dvtn path.
		switch (bitmap.efjg())
		{
		case ColorFormat2.dvtd:
			this.colorConverter = ColorConverterBase.dbfm();
			this.bitDepth = 8;
			break;
		case ColorFormat2.dvtf:
			this.colorConverter = ColorConverterBase.dbfl();
			this.bitDepth = 8;
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247105883));
		}
	}

	private bool CanCopyOriginal(Bitmap2 bitmap)
	{
		return bitmap.bhuk() == BlockKind3.azad && bitmap.efjg() != ColorFormat2.dvte && !bitmap.efjm() && this.settings.dvzr() == 100 && oao.dbct(this.sourceBytes);
	}

	private void EncodeTexture(Bitmap2 bitmap, bool convert, System.IO.Stream output)
	{
		EncodedTexture texture = null;
		// efjk is used only for a bitmap with efjf() when neither conversion nor dvzv() is
		// requested; every other case goes through efjc(convert).
		texture = ((bitmap.efjf() && !convert && !this.settings.dvzv()) ? bitmap.efjk() : bitmap.efjc(convert));
		if (!this.settings.dvzv())
		{
			this.DropAlpha(texture);
		}
		// Checked after DropAlpha, which clears the flag, so alpha is processed only when it is
		// being kept.
		if (texture.GetSwapChannels())
		{
			this.ProcessAlpha(texture);
		}
		if (this.settings.dvzy())
		{
			if (texture.IsFormatSupported())
			{
				texture = texture.Normalize();
			}
			else
			{
				this.WarnNormalizationUnsupported();
			}
		}
		this.colorConverter = ColorConverterBase.dbfj(texture.GetFormat());
		this.bitDepth = texture.GetBitsPerIndex();
		if (texture.GetFormat() == ColorFormat2.dvte)
		{
			this.palette = texture.GetPalette();
		}
		// Read after ProcessAlpha, so the stored alpha bytes sit beside pixels already
		// premultiplied or whitened.
		if (texture.GetSwapChannels())
		{
			this.alphaChannel = texture.GetSecondaryData();
		}
		output.Write(texture.GetPixels(), 0, texture.GetPixels().Length);
	}

	/// <summary>
	/// For dvtd the pixels are blended onto white first; other formats simply lose their secondary
	/// data.
	/// </summary>
	private void DropAlpha(EncodedTexture texture)
	{
		if (texture.GetSwapChannels())
		{
			if (texture.GetFormat() == ColorFormat2.dvtd)
			{
				ImageRecompressor.CompositeOnWhite(texture);
			}
			texture.SetSecondaryData(ArrayHelper.crag);
			texture.SetSwapChannels(false);
			this.WarnTransparencyLost();
		}
	}

	/// <summary>
	/// Pixels hold three bytes per alpha entry, so entry i covers bytes 3i to 3i+2; fully opaque
	/// entries are skipped.
	/// </summary>
	private static void CompositeOnWhite(EncodedTexture texture)
	{
		for (int i = 0; i < texture.GetSecondaryData().Length; i++)
		{
			if (texture.GetSecondaryData()[i] != byte.MaxValue)
			{
				double alpha = ImageRecompressor.ToUnit(texture.GetSecondaryData()[i]);
				int offset = i * 3;
				texture.GetPixels()[offset] = ImageRecompressor.BlendWithWhite(texture.GetPixels()[offset], alpha);
				texture.GetPixels()[offset + 1] = ImageRecompressor.BlendWithWhite(texture.GetPixels()[offset + 1], alpha);
				texture.GetPixels()[offset + 2] = ImageRecompressor.BlendWithWhite(texture.GetPixels()[offset + 2], alpha);
			}
		}
	}

	/// <summary>
	/// dvtd is premultiplied when dvzz() is set, and otherwise only fully transparent pixels are
	/// whitened; dvte clears palette entries whose azgy() is 0; dvtf is left untouched.
	/// </summary>
	private void ProcessAlpha(EncodedTexture texture)
	{
		switch (texture.GetFormat())
		{
		case ColorFormat2.dvtd:
			if (this.settings.dvzz())
			{
				ImageRecompressor.PremultiplyAlpha(texture);
				this.modified = true;
			}
			else
			{
				ImageRecompressor.WhitenTransparentPixels(texture);
			}
			break;
		case ColorFormat2.dvte:
			ImageRecompressor.ClearTransparentPaletteEntries(texture);
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1247105883));
		case ColorFormat2.dvtf:
			break;
		}
	}

	private static void ClearTransparentPaletteEntries(EncodedTexture texture)
	{
		for (int i = 0; i < texture.GetPalette().Length; i++)
		{
			if (texture.GetPalette()[i].azgy() == 0)
			{
				texture.GetPalette()[i] = ColorValue.azgs;
			}
		}
	}

	private static void WhitenTransparentPixels(EncodedTexture texture)
	{
		for (int i = 0; i < texture.GetSecondaryData().Length; i++)
		{
			if (texture.GetSecondaryData()[i] == 0)
			{
				int offset = i * 3;
				texture.GetPixels()[offset] = byte.MaxValue;
				texture.GetPixels()[offset + 1] = byte.MaxValue;
				texture.GetPixels()[offset + 2] = byte.MaxValue;
			}
		}
	}

	private static void PremultiplyAlpha(EncodedTexture texture)
	{
		for (int i = 0; i < texture.GetSecondaryData().Length; i++)
		{
			if (texture.GetSecondaryData()[i] != byte.MaxValue)
			{
				double alpha = ImageRecompressor.ToUnit(texture.GetSecondaryData()[i]);
				int offset = i * 3;
				texture.GetPixels()[offset] = ImageRecompressor.Multiply(texture.GetPixels()[offset], alpha);
				texture.GetPixels()[offset + 1] = ImageRecompressor.Multiply(texture.GetPixels()[offset + 1], alpha);
				texture.GetPixels()[offset + 2] = ImageRecompressor.Multiply(texture.GetPixels()[offset + 2], alpha);
			}
		}
	}

	private static double ToUnit(byte value)
	{
		return (double)(int)value / 255.0;
	}

	/// <summary>
	/// Example: value 200 with alpha 128 (128/255 ≈ 0.502) gives 100.39, which rounds to 100.
	/// </summary>
	private static byte Multiply(byte value, double factor)
	{
		return (byte)Math.Round(factor * (double)(int)value);
	}

	/// <summary>
	/// Example: value 0 at alpha 0.5 gives 127.5, which Math.Round takes to the even 128; alpha 0
	/// always yields 255.
	/// </summary>
	private static byte BlendWithWhite(byte value, double alpha)
	{
		return (byte)Math.Round(255.0 + alpha * (double)(value - 255));
	}

	/// <summary>
	/// Must follow WriteOutput: the dvtv and dvtw encoder takes bitDepth, imageData and
	/// colorConverter, and its last argument tells dvtv from dvtw. Any unlisted mode throws.
	/// </summary>
	internal PartWriterBase CreateEncoder()
	{
		switch (this.settings.dvzq())
		{
		case gbd.dvto:
		case gbd.dvtp:
			return new vkg(this.settings.dvzq(), this.imageData);
		case gbd.dvtu:
			return new brl();
		case gbd.dvtn:
			return new mch();
		case gbd.dvtv:
		case gbd.dvtw:
			return new pqw(this.bitDepth, this.imageData.evve(), this.colorConverter.audx(), this.settings.dvzq() == gbd.dvtv);
		case gbd.dvti:
			return new PassThroughFilter2();
		case gbd.dvtj:
			return new WrappedStreamFormat();
		default:
			throw new InvalidOperationException(StringTable.cgza(1247105861));
		}
	}

	private void WarnUnsupportedFormat()
	{
		// Stays silent when the mode was dvts or dvtu, the cases where forcing dvtu changes
		// nothing worth reporting.
		if (this.settings.dvzq() != gbd.dvts && this.settings.dvzq() != gbd.dvtu)
		{
			this.settings.dvzw().bkak(LogLevel.dvch, this.settings.dvzx(), StringTable.cgza(1247105808));
		}
	}

	private void WarnTransparencyLost()
	{
		this.settings.dvzw().bkak(LogLevel.dvch, this.settings.dvzx(), StringTable.cgza(1247105742));
	}

	private void WarnNormalizationUnsupported()
	{
		this.settings.dvzw().bkak(LogLevel.dvch, this.settings.dvzx(), StringTable.cgza(1247105647));
	}

	/// <summary>
	/// Null unless EncodeTexture handled a dvte texture.
	/// </summary>
	internal ColorValue[] GetPalette()
	{
		return this.palette;
	}

	/// <summary>
	/// Null until encoding stores alpha bytes, from ExtractAlpha or from a texture that keeps its
	/// secondary data.
	/// </summary>
	internal byte[] GetAlphaChannel()
	{
		return this.alphaChannel;
	}

	internal ImageData3 GetCanvasSize()
	{
		return this.imageData;
	}

	internal ColorConverterBase GetOutputFormat()
	{
		return this.colorConverter;
	}

	public int GetBitDepth()
	{
		return this.bitDepth;
	}

	public bool HasChanges()
	{
		return this.modified;
	}

	public void SetModified(bool value)
	{
		this.modified = value;
	}

	public bool IsEncodingAllowed()
	{
		return this.settings.dwaa();
	}
}
