/*
 * Decodes regions of one TIFF page on demand from a stream that other readers may share.
 * Construction settles the page options first, possibly swapping the compression value. It then
 * builds a region that describes the pixel layout and creates a decoder chosen by compression.
 * Draw and Render each lock the stream, rewind it, build a fresh decoder, copy settings from the
 * stored decoder through TiffDataApplier, and decode the requested rectangle. Clone shares the
 * stream and adds a reference to it, and ReleaseContext hands the stream back to ImageCache.
 */
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using System;
using System.IO;
using System.Threading;
using ZenviNor;
using System.Runtime.CompilerServices;

internal sealed partial class TiffPageWriter : IBoundsHandler, IRegionRenderer
{
	private readonly int _width;

	private readonly int _height;
	private readonly Stream _stream;
	private readonly EntityAppearance _appearance;
	private readonly TiffTileDecoderBase _decoder;
	private TiffImageOptions _sourceInfo;
	private RenderOptions6 _region;

	/// <summary>
	/// Used only by Clone: the copy gets the same options, stream, region and decoder object as its
	/// source, so a later SetLineFormat on either one changes the shared decoder.
	/// </summary>
	private TiffPageWriter(TiffImageOptions image, Stream stream, EntityAppearance appearance, TiffTileDecoderBase decoder, TiffRasterImage lineFormat, RenderOptions6 region, int width, int height)
	{
		_sourceInfo = image;
		_stream = stream;
		_appearance = appearance;
		_decoder = decoder;
		_region = region;
		_lineFormat = lineFormat;
		_width = width;
		_height = height;
	}

	///<summary>
	/// Initializes all internal variables.
	/// </summary>
	public TiffPageWriter(TiffImageOptions image, int width, int height, Stream stream, EntityAppearance tiffEncoderBase)
	{
		if (image == null)
		{
			throw new ArgumentNullException("image");
		}

		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}

		// Order matters: InitializeRegion and CreateDecoder both read _sourceInfo, and
		// CreateDecoder also reads _width and _height, so all three must be assigned before it
		// runs.
		ApplySourceInfo(image);
		InitializeRegion();
		_stream = stream;
		_width = width;
		_height = height;
		_appearance = tiffEncoderBase;
		_decoder = CreateDecoder(tiffEncoderBase);
	}

	internal TiffImageOptions GetSourceInfo()
	{
		return _sourceInfo;
	}

	/// <summary>
	/// Pushes the new options into the existing decoder through SetDirectory. The region and the
	/// decoder's type stay as they were built from the earlier options.
	/// </summary>
	internal void SetSourceInfo(TiffImageOptions image)
	{
		ApplySourceInfo(image);
		_decoder.SetDirectory(_sourceInfo);
	}

	[SpecialName]
	public bool GetIsEmpty()
	{
		// True when InitializeRegion assigned export settings, which happens only for the
		// photometric and bits-per-sample combinations it recognizes.
		return _region.GetExportSettings() != null;
	}

	[SpecialName]
	public RenderOptions6 GetRegion()
	{
		return _region;
	}

	public TiffRasterImage GetLineFormat()
	{
		return _lineFormat;
	}

	public void SetLineFormat(TiffRasterImage bitdepth)
	{
		if (_lineFormat != bitdepth)
		{
			_lineFormat = bitdepth;
			_decoder.SetImageData(bitdepth);
			// Rounds bits up to whole bytes: bits per pixel 1 and DpiX 10 give (10 + 7) / 8 = 2,
			// and 24 with 100 gives 2407 / 8 = 300.
			_region.SetChannelCount((_sourceInfo.GetBitsPerPixel() * _lineFormat.GetDpiX() + 7) / 8);
		}
	}

	internal TiffTileDecoderBase GetCodec()
	{
		return _decoder;
	}

	public void Draw(Rectangle rect, IRegionFiller rectConvert)
	{
		// Seeking and reading happen under the stream's sync root so that other users of a shared
		// stream cannot move its position mid-decode; the ref flag makes Exit run only when Enter
		// actually took the lock.
		object syncRoot = SharedStream.GetSyncRoot(_stream);

		bool semaphoreTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref semaphoreTaken);
			// Rewinds to the start because the reader is built over the whole stream on each call.
			_stream.Seek(0, SeekOrigin.Begin);
			StreamContainer container = new StreamContainer(_stream);

			using (container)
			{
				TiffStreamReader tiffStreamReader = TiffStreamFactory.CreateReader(container, _sourceInfo.GetByteOrder());
				TiffTileDecoderBase encoderBase = CreateDecoder(_appearance);
				encoderBase.SetImageData(_lineFormat);
				// Each call decodes with a new decoder built from _appearance, and the stored
				// decoder returned by GetCodec, which SetSourceInfo and SetLineFormat keep
				// current, is passed to TiffDataApplier alongside it.
				TiffDataApplier.ApplyTiffData(encoderBase, GetCodec(), null, null);
				encoderBase.Decode(tiffStreamReader, rect, rectConvert);
			}
		}
		finally
		{
			if (semaphoreTaken)
				Monitor.Exit(syncRoot);
		}
	}

	public void Render(Rectangle rectangle, RenderOptions6 sourceColors, IRenderOptions2 cc)
	{
		object syncRoot = SharedStream.GetSyncRoot(_stream);

		bool semaphoreTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref semaphoreTaken);
			_stream.Seek(0, SeekOrigin.Begin);
			StreamContainer container = new StreamContainer(_stream);

			using (container)
			{
				TiffStreamReader tiffStreamReader = TiffStreamFactory.CreateReader(container, _sourceInfo.GetByteOrder());
				TiffTileDecoderBase encoderBase = CreateDecoder(_appearance);
				encoderBase.SetImageData(_lineFormat);
				// Same sequence as Draw, except the new decoder also receives the region and
				// decodes with the caller's color options.
				encoderBase.SetTileInfo(GetRegion());
				TiffDataApplier.ApplyTiffData(encoderBase, GetCodec(), null, null);
				encoderBase.Decode(tiffStreamReader, rectangle, sourceColors, cc);
			}
		}
		finally
		{
			if (semaphoreTaken)
				Monitor.Exit(syncRoot);
		}
	}

	public TiffPageWriter Clone()
	{
		object syncRoot = SharedStream.GetSyncRoot(_stream);

		bool semaphoreTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref semaphoreTaken);
			try
			{
				return new TiffPageWriter(_sourceInfo, _stream, _appearance, _decoder, _lineFormat, _region, _width, _height);
			}
			finally
			{
				// Runs while the lock is still held and whether or not construction succeeded;
				// only a SharedStream gets a reference added.
				SharedStream tiffStream = GetSharedStream();
				if (tiffStream != null)
				{
					tiffStream.AddRef();
				}
			}
		}
		finally
		{
			if (semaphoreTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public void ReleaseContext()
	{
		SharedStream stream = GetSharedStream();
		if (stream != null)
		{
			ImageCache.GetInstance().Release(stream);
		}
	}

	/// <summary>
	/// The parameter is the appearance object, passed unchanged to every decoder constructor;
	/// compressions without a case throw ArgumentOutOfRangeException.
	/// </summary>
	private TiffTileDecoderBase CreateDecoder(EntityAppearance stream)
	{
		TiffCompressions c = _sourceInfo.GetCompression();
		TiffTileDecoderBase encoderBase;
		switch (c)
		{
			case TiffCompressions.None:
				encoderBase = new TiffTileReader4(_sourceInfo, _width, _height, stream);
				break;
			case TiffCompressions.CcittRle:
			case TiffCompressions.CcittFax3:
			case TiffCompressions.CcittFax4:
				encoderBase = new TiffRasterReader(_sourceInfo, _width, _height, stream);
				break;
			case TiffCompressions.Lzw:
				{
					SegmentDecoder lzwDecoder = new SegmentDecoder(_sourceInfo, _width, _height, stream);
					lzwDecoder.SetPredictor(_sourceInfo.GetPredictor());
					lzwDecoder.SetStripLength(_sourceInfo.GetSamplesPerPixel());
					lzwDecoder.SetWidth(_sourceInfo.GetBitsPerSample()[0]);
					// The LZW, Deflate and PackBits decoders are set up the same way: predictor,
					// samples per pixel as strip length, the first bits-per-sample entry as width,
					// and width times samples per pixel as strip count. For example, width 100
					// with 3 samples gives 300. Only LZW also sets level 8.
					lzwDecoder.SetStripCount(_width * _sourceInfo.GetSamplesPerPixel());
					lzwDecoder.SetLevel(8);
					encoderBase = lzwDecoder;
					break;
				}
			case TiffCompressions.AdobeDeflate:
			case TiffCompressions.Deflate:
				{
					CompressedStripDecoder deflateDecoder = new CompressedStripDecoder(_sourceInfo, _width, _height, stream, true);
					deflateDecoder.SetPredictor(_sourceInfo.GetPredictor());
					deflateDecoder.SetStripLength(_sourceInfo.GetSamplesPerPixel());
					deflateDecoder.SetWidth(_sourceInfo.GetBitsPerSample()[0]);
					deflateDecoder.SetStripCount(_width * _sourceInfo.GetSamplesPerPixel());
					encoderBase = deflateDecoder;
					break;
				}
			case TiffCompressions.Packbits:
				{
					RunLengthDecoder5 packBitsDecoder = new RunLengthDecoder5(_sourceInfo, _width, _height, stream);
					packBitsDecoder.SetPredictor(_sourceInfo.GetPredictor());
					packBitsDecoder.SetStripLength(_sourceInfo.GetSamplesPerPixel());
					packBitsDecoder.SetWidth(_sourceInfo.GetBitsPerSample()[0]);
					packBitsDecoder.SetStripCount(_width * _sourceInfo.GetSamplesPerPixel());
					encoderBase = packBitsDecoder;
					break;
				}
			case TiffCompressions.Ojpeg:
				encoderBase = new TiffTagSet(_sourceInfo, _width, _height, stream);
				break;
			case TiffCompressions.Jpeg:
				encoderBase = new TiffImageDecoder(_sourceInfo, _width, _height, stream);
				break;
			default:
				throw new ArgumentOutOfRangeException("Unsupported TiffCompression = " + _sourceInfo.GetCompression().ToString());
		}
		return encoderBase;
	}

	private void ApplySourceInfo(TiffImageOptions source)
	{
		// When RasterCheck.IsInvalidPattern() is true, a clone of the options has its compression
		// swapped within fixed pairs, such as Lzw and Next or None and Ojpeg. Compressions outside
		// those pairs keep their value, and the caller's object is left untouched.
		if (RasterCheck.IsInvalidPattern())
		{
			TiffImageOptions image = (TiffImageOptions)source.Clone();
			switch (source.GetCompression())
			{
				case TiffCompressions.AdobeDeflate:
					image.SetCompression(TiffCompressions.CcittFax3);
					break;

				case TiffCompressions.CcittFax3:
					image.SetCompression(TiffCompressions.AdobeDeflate);
					break;

				case TiffCompressions.CcittFax4:
					image.SetCompression(TiffCompressions.CcittRle);
					break;

				case TiffCompressions.CcittRle:
					image.SetCompression(TiffCompressions.CcittFax4);
					break;

				case TiffCompressions.CcittRleW:
					image.SetCompression(TiffCompressions.Dcs);
					break;

				case TiffCompressions.Dcs:
					image.SetCompression(TiffCompressions.CcittRleW);
					break;

				case TiffCompressions.Deflate:
					image.SetCompression(TiffCompressions.It8Bl);
					break;

				case TiffCompressions.It8Bl:
					image.SetCompression(TiffCompressions.Deflate);
					break;

				case TiffCompressions.It8Ctpad:
					image.SetCompression(TiffCompressions.It8Lw);
					break;

				case TiffCompressions.It8Lw:
					image.SetCompression(TiffCompressions.It8Ctpad);
					break;

				case TiffCompressions.It8Mp:
					image.SetCompression(TiffCompressions.Jbig);
					break;

				case TiffCompressions.Jbig:
					image.SetCompression(TiffCompressions.It8Mp);
					break;

				case TiffCompressions.Jp2000:
					image.SetCompression(TiffCompressions.Jpeg);
					break;

				case TiffCompressions.Jpeg:
					image.SetCompression(TiffCompressions.Jp2000);
					break;

				case TiffCompressions.Lzw:
					image.SetCompression(TiffCompressions.Next);
					break;

				case TiffCompressions.Next:
					image.SetCompression(TiffCompressions.Lzw);
					break;

				case TiffCompressions.None:
					image.SetCompression(TiffCompressions.Ojpeg);
					break;

				case TiffCompressions.Ojpeg:
					image.SetCompression(TiffCompressions.None);
					break;

				case TiffCompressions.Packbits:
					image.SetCompression(TiffCompressions.PixarFilm);
					break;

				case TiffCompressions.PixarFilm:
					image.SetCompression(TiffCompressions.Packbits);
					break;

				case TiffCompressions.PixarLog:
					image.SetCompression(TiffCompressions.Sgilog);
					break;

				case TiffCompressions.Sgilog:
					image.SetCompression(TiffCompressions.PixarLog);
					break;

				case TiffCompressions.Sgilog24:
					image.SetCompression(TiffCompressions.Thunderscan);
					break;

				case TiffCompressions.Thunderscan:
					image.SetCompression(TiffCompressions.Sgilog24);
					break;
			}
			// CreateDecoder then selects by the swapped value, so None builds the Ojpeg decoder.
			_sourceInfo = image;
			return;
		}
		_sourceInfo = source;
	}

	/// <summary>
	/// Chooses export settings from the photometric value and the number of bits-per-sample
	/// entries. Combinations it does not match leave the settings unset, which GetIsEmpty reports
	/// as false.
	/// </summary>
	private void InitializeRegion()
	{
		RenderOptions6 region = new RenderOptions6();
		region.SetColorPalette(_sourceInfo.GetColorPalette());
		TiffPhotometrics photometric = _sourceInfo.GetPhotometric();
		ushort[] destination = _sourceInfo.GetBitsPerSample();
		TiffAlphaStorage alphaStorage = _sourceInfo.GetAlphaStorage();
		switch (photometric)
		{
			case TiffPhotometrics.MinIsWhite:
			case TiffPhotometrics.MinIsBlack:
				if (destination.Length == 2)
				{
					region.SetExportSettings(ColorValue.CreateGrayscale(destination[0], destination[1]));
				}
				else if (destination.Length == 1)
				{
					// A single 1-bit gray channel also replaces the source palette with the
					// standard 16-entry palette, so the quantizer below is cast from 1.
					if (destination[0] == 1)
					{
						region.SetExportSettings(ColorValue.GetPixel1());
						region.SetColorPalette(PaletteFactory3.CreateStandard16Palette());
					}
					else
					{
						region.SetExportSettings(ColorValue.CreateGray(destination[0]));
					}
				}
				break;
			case TiffPhotometrics.Palette:
				if (destination.Length == 1 && region.GetColorPalette() != null)
				{
					region.SetExportSettings(ColorValue.CreateBgr(destination[0]));
				}
				break;
			case TiffPhotometrics.Rgb:
				// Four or more entries use only the first four as RGBA; three use RGB, and fewer
				// leave the settings unset.
				if (destination.Length >= 4)
				{
					region.SetExportSettings(ColorValue.CreateRgba(destination[0], destination[1], destination[2], destination[3]));
				}
				else if (destination.Length == 3)
				{
					region.SetExportSettings(ColorValue.CreateRgb(destination[0], destination[1], destination[2]));
				}
				break;
			case TiffPhotometrics.Separated:
				// Separated data with ink names gets no export settings at all.
				if (_sourceInfo.GetInkNames() != null)
				{
					break;
				}
				if (destination.Length >= 5)
				{
					region.SetExportSettings(ColorValue.CreateCmykOverprint(destination[0], destination[1], destination[2], destination[3], destination[4]));
				}
				else if (destination.Length == 4)
				{
					region.SetExportSettings(ColorValue.CreateCmyk(destination[0], destination[1], destination[2], destination[3]));
				}
				break;
			case TiffPhotometrics.Cielab:
				// Lab, like YCbCr below, needs at least three entries and an unspecified alpha
				// storage.
				if (destination.Length >= 3 && alphaStorage == TiffAlphaStorage.Unspecified)
				{
					region.SetExportSettings(ColorValue.CreateCieLab(destination[0], destination[1], destination[2]));
				}
				break;
			case TiffPhotometrics.Ycbcr:
				if (destination.Length >= 3 && alphaStorage == TiffAlphaStorage.Unspecified)
				{
					region.SetExportSettings(ColorValue.CreateYCbCr(destination[0], destination[1], destination[2]));
				}
				break;
		}
		int count;
		if (region.GetColorPalette() == null)
		{
			count = 0;
		}
		else
		{
			count = 1;
		}
		// The quantizer is cast from 0 without a palette and from 1 with one, and the finished
		// region is stored only after that.
		region.SetQuantizer((ColorConverter3)count);
		_region = region;
	}

	private SharedStream GetSharedStream()
	{
		// Null for a plain stream, so Clone and ReleaseContext skip reference handling.
		return _stream as SharedStream;
	}
}
