/*
 * Supplies a layer's pixels either as packed ARGB32 integers or as raw interleaved CMYK bytes.
 * LoadRawData wraps the layer, palette and header in a RawDataLoadTask, and RectangleTiler feeds
 * it tiles. Each tile is clipped to the requested area, read under the layer's sync root and
 * handed to the raw data loader. LoadPartialArgb32Pixels passes itself, the area and the loader to
 * a script run by a shared engine. Argb32LoadTask converts a clipped tile from the layer's planar
 * channels to ARGB32 by color mode, and LoadRawDataChunk performs the profile-based CMYK
 * conversion that its ICC path uses.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;
using System.IO;
using System;
using System.Collections.Generic;

internal sealed class PsdRasterImage2 :
	IRasterImageArgb32PixelLoader,
	IRasterImageRawDataLoader
{
	private PsdLayer _container;

	private IColorPalette _palette;

	private PsdHeader _header;

	/// <summary>
	/// One settings object is created per instance and exposed by the property; LoadRawData uses
	/// the settings passed to it instead.
	/// </summary>
	private readonly RawDataSettings _rawDataSettings = new RawDataSettings();

	private protected PsdRasterImage2()
	{
	}

	public PsdRasterImage2(PsdLayer container, IColorPalette palette, PsdHeader header)
	{
		this.SetSource(container);
		this._palette = palette;
		this._header = header;
	}

	/// <summary>
	/// True only for a CMYK header, which is the one mode RawDataLoadTask converts without
	/// throwing.
	/// </summary>
	public bool IsRawDataAvailable
	{
		get { return _header != null && _header.GetColorMode() == ColorModes.Cmyk; }
	}

	public RawDataSettings RawDataSettings
	{
		get { return _rawDataSettings; }
	}

	public PsdLayer GetSource() => this._container;

	public void SetSource(PsdLayer instance) => this._container = instance;

	internal PsdHeader GetHeader() => this._header;

	internal void SetHeader(PsdHeader instance) => this._header = instance;

	/// <summary>
	/// Packs this instance, the rectangle and the loader into an argument array for the script
	/// engine; the string is passed through unchanged.
	/// </summary>
	public void LoadPartialArgb32Pixels(Rectangle desiredPartRectangle, IPartialArgb32PixelLoader partialArgb32PixelLoader)
	{
		object[] args = new object[3];
		args[0] = this;
		args[1] = desiredPartRectangle;
		args[2] = partialArgb32PixelLoader;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "(Vmo*`5T`1", args);
	}

	/// <summary>
	/// The requested rectangle serves both as the clip area and as the part rectangle, and the
	/// layer's image source is passed as the header; RectangleTiler then calls Process for each
	/// tile.
	/// </summary>
	public void LoadRawData(Rectangle desiredPartRectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
	{
		IPixelSource s = new RawDataLoadTask(this._container, this._palette, this._container.GetImageSource(), desiredPartRectangle, rawDataLoader, desiredPartRectangle, rawDataSettings);
		RectangleTiler.ProcessRegion(desiredPartRectangle, s, null);
	}

	/// <summary>
	/// Sets up the converter with row strides of width × channels, for example width 10 with 4 CMYK
	/// channels gives 40, and ignores palette dithering. A null alpha source is replaced by the
	/// embedded output profile. The finally block returns both stream containers to the cache even
	/// when conversion throws.
	/// </summary>
	internal static void LoadRawDataChunk(Rectangle imageRectangle, byte[] srcImageData, byte[] destImageData,
		StreamSource rgbPlaneStreamSource, StreamSource alphaPlaneStreamSource,
		PixelDataFormat srcDataFormat, PixelDataFormat destDataFormat,
		object destColorPalette, ColorTransformContext transformContext,
		PsdHeader header, int imageNumber)
	{
		CmykFloatConverter rawRgbaDataDecoder = new CmykFloatConverter();
		rawRgbaDataDecoder.Initialize(imageRectangle.Width, imageRectangle.Height,
			imageRectangle.Width * srcDataFormat.ChannelsCount, null, srcDataFormat,
			imageRectangle, null,
			destDataFormat,
			imageRectangle.Width * destDataFormat.ChannelsCount,
			DitheringMethods.PaletteIgnore,
			null, null,
			0, destColorPalette,
			transformContext);

		StreamContainer rgbPlaneSerializer = PsdRasterImage2.CreateSerializer(rgbPlaneStreamSource.Stream);
		StreamContainer alphaPlaneSerializer = alphaPlaneStreamSource != null
			? PsdRasterImage2.CreateSerializer(alphaPlaneStreamSource.Stream)
			: EmbeddedResources3.OpenOutputProfileSource().GetStreamContainer();
		try
		{
			rawRgbaDataDecoder.EncodeStreams(rgbPlaneSerializer, alphaPlaneSerializer, false, true);
			rawRgbaDataDecoder.Convert(imageRectangle, srcImageData, 0, destImageData, 0);
		}
		finally
		{
			ImageStreamCache streamCache = (ImageStreamCache)ImageStreamCache.GetInstance();
			streamCache.ReleaseContainer(rgbPlaneSerializer);
			streamCache.ReleaseContainer(alphaPlaneSerializer);
		}
	}

	/// <summary>
	/// Rewinds the stream so the converter reads it from the start; setting Position throws
	/// NotSupportedException on a stream that cannot seek.
	/// </summary>
	private static StreamContainer CreateSerializer(Stream stream)
	{
		stream.Position = 0;
		return new StreamContainer(stream);
	}

	internal sealed class RawDataLoadTask : IPixelSource
	{
		private IPartialRawDataLoader rawDataLoader;

		private PsdLayer container;

		private IColorPalette palette;

		private PsdHeader header;

		private Rectangle partialRect;

		private RawDataSettings rawDataSettings;

		private protected RawDataLoadTask()
		{
		}

		public RawDataLoadTask(PsdLayer image, IColorPalette paletteValue, PsdHeader headerValue, Rectangle intersection, IPartialRawDataLoader rawLoader, Rectangle partRect, RawDataSettings rawSettings)
		{
			this.container = image;
			this.partialRect = intersection;
			this.rawDataLoader = rawLoader;
			this.palette = paletteValue;
			this.header = headerValue;
			this.rawDataSettings = rawSettings;
			// Writes LineSize into the settings object the caller passed in: channel count ×
			// width, for example 5 channels over width 100 gives 500.
			rawDataSettings.LineSize = image.GetChannelCount() * this.partialRect.Width;
		}

		public void Process(Rectangle rectangle)
		{
			// Despite its name this is the intersection of the tile and the requested area; a tile
			// outside that area produces no output.
			Rectangle unionRectangle = Rectangle.Intersect(this.partialRect, rectangle);
			if (unionRectangle.IsEmpty)
			{
				return;
			}

			// Locking on the layer's sync root stops concurrent tiles from reading the same
			// channel data at the same time.
			lock (this.container.GetSyncRoot())
			{
				if (this.header.GetColorMode() == ColorModes.Cmyk)
				{
					this.ProcessCmyk(unionRectangle, container.GetChannels());
				}
				else
				{
					throw new PsdImageException("Unknown conversion");
				}
			}
		}

		/// <summary>
		/// Picks planes by channel id: −1 is alpha and 0–3 are C, M, Y and K; other ids are
		/// skipped. The shared settings then get Cmyka or Cmyk, and a missing plane throws.
		/// </summary>
		private void ProcessCmyk(Rectangle rectangle, PsdChannelData[] additionalInfoBlocks)
		{
			var settingsPixelDataFormat = this.rawDataSettings.PixelDataFormat;
			if (additionalInfoBlocks.Length == 0)
			{
				return;
			}
			bool useAlpha = false;
			byte[] alphaRawData = null;
			byte[] cData = null;
			byte[] mData = null;
			byte[] yData = null;
			byte[] kData = null;

			for (int i = 0; i < additionalInfoBlocks.Length; i++)
			{
				var plane = additionalInfoBlocks[i];
				switch (plane.GetChannelId())
				{
					case -1:
						useAlpha = true;
						alphaRawData = plane.GetSecondaryData();
						break;
					case 0:
						cData = plane.GetSecondaryData();
						break;
					case 1:
						mData = plane.GetSecondaryData();
						break;
					case 2:
						yData = plane.GetSecondaryData();
						break;
					case 3:
						kData = plane.GetSecondaryData();
						break;
				}
			}
			this.rawDataSettings.PixelDataFormat = useAlpha ? PixelDataFormat.Cmyka : PixelDataFormat.Cmyk;

			if (cData == null || mData == null || yData == null || kData == null || useAlpha && alphaRawData == null)
			{
				throw new ArgumentNullException("One of raw data planes was not read");
			}
			// Sized by the number of channel blocks, for example 5 blocks over a 10×2 area give
			// 100 bytes.
			byte[] cmykaRawData = new byte[additionalInfoBlocks.Length * rectangle.Width * rectangle.Height];
			int filledBytesCount = 0;
			int sourceFilledBytesCount = 0;

			// Clamps the copy to the layer, so a tile hanging past the right or bottom edge copies
			// only existing pixels and leaves the rest zero.
			int sourceRectHeight = Math.Min(rectangle.Height, this.container.Height - rectangle.Top);
			int sourceRectWidth = Math.Min(rectangle.Width, this.container.Width - rectangle.Left);

			// Each plane must reach the end of the last copied row, for example Top 10 with 5 rows
			// on a layer 200 wide needs 3000 bytes.
			long requiredPlaneLength = (long)Math.Max(0, rectangle.Top + sourceRectHeight) * this.container.Width;
			if (cData.Length < requiredPlaneLength || mData.Length < requiredPlaneLength || yData.Length < requiredPlaneLength || kData.Length < requiredPlaneLength
				|| useAlpha && alphaRawData.Length < requiredPlaneLength)
			{
				throw new PsdImageException("Channel data is shorter than the layer size");
			}

			// Bytes skipped at the end of each row so rows stay aligned. Width 10 with 5 blocks
			// and 8 copied columns with alpha gives 50 − 40 = 10.
			int lineEndPaddingCount = (rectangle.Width * additionalInfoBlocks.Length) - (sourceRectWidth * (useAlpha ? 5 : 4));

			for (int y = 0; y < sourceRectHeight; y++)
			{
				// The source index is row-major with one byte per sample, starting at the tile's
				// left edge.
				sourceFilledBytesCount = ((rectangle.Top + y) * this.container.Width) + rectangle.Left;
				for (int x = 0; x < sourceRectWidth; x++)
				{
					cmykaRawData[filledBytesCount++] = cData[sourceFilledBytesCount];
					cmykaRawData[filledBytesCount++] = mData[sourceFilledBytesCount];
					cmykaRawData[filledBytesCount++] = yData[sourceFilledBytesCount];
					cmykaRawData[filledBytesCount++] = kData[sourceFilledBytesCount];

					if (useAlpha)
					{
						cmykaRawData[filledBytesCount++] = alphaRawData[sourceFilledBytesCount];
					}
					sourceFilledBytesCount++;
				}

				filledBytesCount += lineEndPaddingCount;
			}
			// Hands over the whole tile buffer with the tile's top-left and bottom-right points.
			this.rawDataLoader.Process(rectangle, cmykaRawData, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
		}
	}

	private sealed class Argb32LoadTask : IPixelSource
	{
		private IPartialArgb32PixelLoader partialLoader;

		private PsdLayer container;

		private IColorPalette palette;

		private PsdHeader header;

		private Rectangle partialRect;

		private protected Argb32LoadTask()
		{
		}

		public Argb32LoadTask(PsdLayer image, IColorPalette palette, PsdHeader header, Rectangle intersection, IPartialArgb32PixelLoader partialLoader, Rectangle savedPartiaRectangle)
		{
			this.container = image;
			this.partialRect = intersection;
			this.partialLoader = partialLoader;
			this.palette = palette;
			this.header = header;
		}

		/// <summary>
		/// Clips the tile and builds an id-to-plane map under the lock; a duplicate channel id
		/// makes Dictionary.Add throw. Alpha is used when id −1 exists, Grayscale and Duotone share
		/// one path, and any other unlisted mode throws.
		/// </summary>
		public void Process(Rectangle rectangle)
		{
			Dictionary<int, byte[]> channels;
			Rectangle intersection = Rectangle.Intersect(this.partialRect, rectangle);
			if (!intersection.IsEmpty)
			{
				int[] argb32PixelData = new int[intersection.Width * intersection.Height];
				lock (this.container.GetSyncRoot())
				{
					channels = new Dictionary<int, byte[]>();
					for (int i = 0; i < container.GetChannels().Length; i++)
					{
						channels.Add(container.GetChannels()[i].GetChannelId(), container.GetChannels()[i].GetSecondaryData());
					}
					var hasAlpha = channels.ContainsKey(-1);
					switch (header.GetColorMode())
					{
						case ColorModes.Rgb:
							this.ProcessRgb(intersection, channels, hasAlpha, argb32PixelData);
							break;
						case ColorModes.Cmyk:
							this.ProcessCmyk(intersection, channels, hasAlpha, argb32PixelData);
							break;
						case ColorModes.Multichannel:
							this.ProcessMultichannel(intersection, channels, hasAlpha, argb32PixelData);
							break;
						case ColorModes.Grayscale:
						case ColorModes.Duotone:
							this.ProcessGrayscale(intersection, argb32PixelData, channels);
							break;
						case ColorModes.Indexed:
							this.ProcessIndexed(intersection, channels, argb32PixelData);
							break;
						case ColorModes.Lab:
							this.ProcessLab(intersection, channels, argb32PixelData, hasAlpha);
							break;
						default:
							throw new PsdImageException("Unknown conversion");
					}

					this.partialLoader.Process(intersection, argb32PixelData, intersection.Location, new Point(intersection.Right, intersection.Bottom));
				}
			}
		}

		/// <summary>
		/// At 8 bits the planes are returned unchanged. Otherwise every sample is reduced to one
		/// byte with the reader for that depth, stepping bitDepth/8 bytes, so a 16-bit plane of 200
		/// bytes yields 100 bytes. Ids 0–3 must exist, and the alpha array is returned, or null.
		/// </summary>
		private static byte[] PrepareChannels(Dictionary<int, byte[]> channels, int bitDepth, out byte[] c, out byte[] m, out byte[] y, out byte[] k)
		{
			byte[] alpha = null;
			bool useAlpha = channels.ContainsKey(-1);
			if (bitDepth != 8)
			{
				int i = 0;
				Combiner<byte[], int, byte> convert = ColorConverter.GetByteReader(bitDepth);
				int step = bitDepth / 8;
				int sourceLength = channels[0].Length;
				// Planes 1–3 and alpha are read at plane 0's offsets, so none may be shorter than
				// plane 0.
				if (channels[1].Length < sourceLength || channels[2].Length < sourceLength || channels[3].Length < sourceLength
					|| useAlpha && channels[-1].Length < sourceLength)
				{
					throw new PsdImageException("Channel data is shorter than the layer size");
				}
				c = new byte[channels[0].Length / step];
				m = new byte[channels[0].Length / step];
				y = new byte[channels[0].Length / step];
				k = new byte[channels[0].Length / step];
				if (useAlpha)
				{
					alpha = new byte[channels[0].Length / step];
				}
				for (int index = 0; index + step <= channels[0].Length; index += step)
				{
					c[i] = convert.Invoke(channels[0], index);
					m[i] = convert.Invoke(channels[1], index);
					y[i] = convert.Invoke(channels[2], index);
					k[i] = convert.Invoke(channels[3], index);
					if (useAlpha)
					{
						alpha[i] = convert.Invoke(channels[-1], index);
					}

					++i;
				}
			}
			else
			{
				c = channels[0];
				m = channels[1];
				y = channels[2];
				k = channels[3];
				if (useAlpha)
				{
					alpha = channels[-1];
				}
			}
			return alpha;
		}

		/// <summary>
		/// Source offsets are ((Top+y) × layer width + Left + x) × multiplier. With a multiplier of
		/// 2 on a layer 100 wide, pixel (3,2) starts at (200+3)×2 = 406.
		/// </summary>
		private void ProcessRgb(Rectangle intersection, Dictionary<int, byte[]> channels, bool hasAlpha, int[] argb32PixelData)
		{
			Combiner<byte[], int, byte> convert = ColorConverter.GetByteReader(this.header.GetBitsPerChannel());
			var multiplier = this.header.GetBitsPerChannel() != 0 ? PsdStrings.GetBytesPerPixel(this.header.GetBitsPerChannel()) : 1;
			long requiredLength = this.GetRequiredLength(intersection, multiplier);
			CheckChannelLength(channels[0], requiredLength);
			CheckChannelLength(channels[1], requiredLength);
			CheckChannelLength(channels[2], requiredLength);
			if (hasAlpha)
			{
				CheckChannelLength(channels[-1], requiredLength);
			}

			for (int y = 0; y < intersection.Height; y++)
			{
				int pos = y * intersection.Width;
				int readerOfPartPos = ((intersection.Top + y) * this.container.Width) * multiplier;
				for (int x = 0; x < intersection.Width; x++)
				{
					int offset = readerOfPartPos + ((intersection.Left + x) * multiplier);
					var curR = convert.Invoke(channels[0], offset);
					var curG = convert.Invoke(channels[1], offset);
					var curB = convert.Invoke(channels[2], offset);
					var curA = hasAlpha ? convert.Invoke(channels[-1], offset) : (byte)255;
					// Packs A into the top byte, then R, G and B; without an alpha channel A is
					// 255.
					argb32PixelData[pos++] = curA << 24 | curR << 16 | curG << 8 | curB;
				}
			}
		}

		/// <summary>
		/// Uses the profile-based path when the document has a secondary stream source; otherwise
		/// applies the fixed formula below to the byte planes.
		/// </summary>
		private void ProcessCmyk(Rectangle intersection, Dictionary<int, byte[]> channels, bool hasAlpha, int[] argb32PixelData)
		{
			if (((PsdImage2)this.container.Container).GetSecondaryStreamSource() != null)
			{
				this.ProcessCmykWithDocumentICCProfile(intersection, channels, hasAlpha, argb32PixelData);
				return;
			}

			byte[] alpha = PrepareChannels(channels, this.header.GetBitsPerChannel(), out var c, out var m, out var y, out var k);
			// A multiplier of 1 is correct here because PrepareChannels has already reduced every
			// sample to one byte.
			long requiredLength = this.GetRequiredLength(intersection, 1);
			CheckChannelLength(c, requiredLength);
			CheckChannelLength(m, requiredLength);
			CheckChannelLength(y, requiredLength);
			CheckChannelLength(k, requiredLength);
			if (hasAlpha)
			{
				CheckChannelLength(alpha, requiredLength);
			}

			for (int rows = 0; rows < intersection.Height; rows++)
			{
				int pos = rows * intersection.Width;
				int readerPart = (intersection.Top + rows) * container.Width;

				for (int cols = 0; cols < intersection.Width; cols++)
				{
					int reader = readerPart + (intersection.Left + cols);
					var iC = 255 - c[reader];
					var iM = 255 - m[reader];
					var iY = 255 - y[reader];
					var iK = 255 - k[reader];

					// Stored bytes act as inverted ink amounts: C=0 with M, Y and K at 255 gives
					// r=0, g=255, b=255, and all four at 255 give white.
					var r = 255 - Math.Min(255, (iC * (255 - iK)) / 255 + iK);
					var g = 255 - Math.Min(255, (iM * (255 - iK)) / 255 + iK);
					var b = 255 - Math.Min(255, (iY * (255 - iK)) / 255 + iK);
					var a = hasAlpha ? alpha[reader] << 24 : unchecked((int)0xFF000000);
					argb32PixelData[pos++] = a | r << 16 | g << 8 | b;
				}
			}
		}

		/// <summary>
		/// Clips the tile to the layer bounds and requires full-layer planes. It interleaves the
		/// clipped C, M, Y and K bytes four per pixel, converts them to Rgb24Bpp through
		/// LoadRawDataChunk, and writes each pixel back relative to the unclipped area.
		/// </summary>
		private void ProcessCmykWithDocumentICCProfile(Rectangle intersection, Dictionary<int, byte[]> channels, bool hasAlpha, int[] argb32PixelData)
		{
			Rectangle rectangle = this.container.Bounds;
			var rowLength = 4;

			Rectangle area = intersection;
			intersection = Rectangle.Intersect(intersection, rectangle);

			byte[] alpha = PrepareChannels(channels, this.header.GetBitsPerChannel(), out var cCache,
				out var mCache, out var yCache, out var kCache);

			long requiredCacheLength = (long)rectangle.Width * rectangle.Height;
			CheckChannelLength(cCache, requiredCacheLength);
			CheckChannelLength(mCache, requiredCacheLength);
			CheckChannelLength(yCache, requiredCacheLength);
			CheckChannelLength(kCache, requiredCacheLength);
			if (hasAlpha)
			{
				CheckChannelLength(alpha, requiredCacheLength);
			}

			cCache = PixelBlender2.CopySubRegion(cCache, rectangle, intersection);
			mCache = PixelBlender2.CopySubRegion(mCache, rectangle, intersection);
			yCache = PixelBlender2.CopySubRegion(yCache, rectangle, intersection);
			kCache = PixelBlender2.CopySubRegion(kCache, rectangle, intersection);

			alpha = hasAlpha ? PixelBlender2.CopySubRegion(alpha, rectangle, intersection) : alpha;

			byte[] data = new byte[rowLength * kCache.Length];
			int counter = 0;
			for (int i = 0; i < kCache.Length; i++)
			{
				data[counter++] = cCache[i];
				data[counter++] = mCache[i];
				data[counter++] = yCache[i];
				data[counter++] = kCache[i];
			}
			var targetFormat = PixelDataFormat.Rgb24Bpp;
			PsdImage2 image = (PsdImage2)this.container.Container;
			int rgbBytesPerPixel = targetFormat.ChannelsCount;
			byte[] destinationData = new byte[intersection.Width * intersection.Height * rgbBytesPerPixel];
			LoadRawDataChunk(intersection, data, destinationData, image.GetSecondaryStreamSource(), image.GetPrimaryStreamSource(),
				PixelDataFormat.Cmyk, targetFormat, image.GetConversionOptions(), image.GetColorTransformContext(), this.header, 0);

			for (int row = 0; row < intersection.Height; row++)
			{
				// The output index is offset by where the clipped area sits inside the tile; with
				// the tile at (0,0), width 10, and the clipped area starting at (2,1), the first
				// index is 1×10+2 = 12.
				int temp = ((intersection.Top - area.Top + row) * area.Width) + (intersection.Left - area.Left);
				int temp0 = row * intersection.Width;
				for (int column = 0; column < intersection.Width; column++)
				{
					int pos = temp0 + column;
					int c = hasAlpha ? (int)alpha[pos] << 24 : unchecked((int) 0xFF000000);
					// The converted buffer is read as B, G, R per pixel, so R comes from offset 2
					// and B from offset 0.
					byte r = destinationData[pos * targetFormat.ChannelsCount + 2];
					byte g = destinationData[pos * targetFormat.ChannelsCount + 1];
					byte b = destinationData[pos * targetFormat.ChannelsCount];
					argb32PixelData[temp++] = c | (r << 16) | (g << 8) | (b & 0xFF);
				}
			}
		}

		/// <summary>
		/// Treats the first three channels as inverted RGB, so a stored 0 becomes 255. Any further
		/// channel other than alpha is not read.
		/// </summary>
		private void ProcessMultichannel(Rectangle intersection, Dictionary<int, byte[]> channels, bool useAlpha, int[] argb32PixelData)
		{
			int i;
			int pos = 0;
			int posy, posOfPart;
			long requiredLength = this.GetRequiredLength(intersection, 1);
			CheckChannelLength(channels[0], requiredLength);
			CheckChannelLength(channels[1], requiredLength);
			CheckChannelLength(channels[2], requiredLength);
			if (useAlpha)
			{
				CheckChannelLength(channels[-1], requiredLength);
			}
			for (i = 0; i < intersection.Height; i++)
			{
				posy = i * intersection.Width;
				posOfPart = ((intersection.Top + i) * this.container.Width);
				for (int j = 0; j < intersection.Width; j++)
				{
					pos = posOfPart + (intersection.Left + j);

					int r = 0xff - channels[0][pos];
					int g = 0xff - channels[1][pos];
					int b = 0xff - channels[2][pos];
					int alpha = useAlpha ? channels[-1][pos] << 24 : unchecked((int) 0xFF000000);
					argb32PixelData[posy++] = alpha | (r << 16) | (g << 8) | (b & 0xFF);
				}
			}
		}

		/// <summary>
		/// The pixel byte is a palette index, and its red, green and blue come from entries index,
		/// index+256 and index+512, for example 5, 261 and 517. Output is always opaque.
		/// </summary>
		private void ProcessIndexed(Rectangle intersection, Dictionary<int, byte[]> channels, int[] argb32PixelData)
		{
			int i, j;
			int posy, posOfPart;
			CheckChannelLength(channels[0], this.GetRequiredLength(intersection, 1));
			for (i = 0; i < intersection.Height; i++)
			{
				posy = i * intersection.Width;
				posOfPart = ((intersection.Top + i) * this.container.Width);
				for (j = 0; j < intersection.Width; j++)
				{
					int pos = posOfPart + (intersection.Left + j);
					int index = channels[0][pos];
					int r = this.palette.GetArgb32Color(index);
					int g = this.palette.GetArgb32Color(index + 256);
					int b = this.palette.GetArgb32Color(index + 512);
					argb32PixelData[posy++] = (int)(0xFF000000 | r << 16 | g << 8 | b);
				}
			}
		}

		private void ProcessGrayscale(Rectangle intersection, int[] argb32PixelData, Dictionary<int, byte[]> channels)
		{
			ParseGrayScaleDocument(intersection, argb32PixelData, channels);
		}

		/// <summary>
		/// The multiplier is bytes per sample, and temp2 points at the last byte of each sample; at
		/// 16 bits pixel x=3 in row 0 reads byte 1+3×2 = 7. GetDefaultColor supplies the value ORed
		/// above the color bytes.
		/// </summary>
		private void ParseGrayScaleDocument(Rectangle intersection, int[] argb32PixelData, Dictionary<int, byte[]> channels)
		{
			var defaultColorProvider = ChannelDecoderFactory.Create(this.container, channels);
			var height = intersection.Height;
			var width = intersection.Width;
			var top = intersection.Top;
			var documentWidth = this.container.Width;
			var left = intersection.Left;
			var data = channels[0];
			var multiplier = this.header.GetBitsPerChannel() / 8;
			var multiplierMinOne = multiplier - 1;
			CheckChannelLength(data, this.GetRequiredLength(intersection, multiplier));
			var image = (PsdImage2)this.container.Container;
			LoadOptions psdLoadOptions = image.GetLayerCollection().GetLoadOptions();
			// Maps gray through ColorLookupCache only when an alpha stream source exists, load
			// options are present and UseIccProfileConversion is on.
			if (image.GetAlphaStreamSource() != null && psdLoadOptions != null && psdLoadOptions.UseIccProfileConversion)
			{
				var colorConverter = new ColorLookupCache(image.GetAlphaStreamSource().Stream,
					image.GetPrimaryStreamSource().Stream, false, false);
				var convertedColor = new byte[3];
				for (int y = 0; y < height; y++)
				{
					int index = y * width;
					int temp1 = ((top + y) * documentWidth) * multiplier;
					for (int x = 0; x < width; x++)
					{
						var temp2 = temp1 + multiplierMinOne + ((left + x) * multiplier);
						colorConverter.MapToRgb(data[temp2], convertedColor);
						int alphaValue = defaultColorProvider.GetDefaultColor(x, y, temp2);
						argb32PixelData[index++] = alphaValue
												   | (convertedColor[0] << 16)
												   | (convertedColor[1] << 8)
												   | convertedColor[2];
					}
				}
			}
			else
			{
				// Without conversion the gray byte is copied into R, G and B.
				for (int y = 0; y < height; y++)
				{
					int index = y * width;
					int temp1 = ((top + y) * documentWidth) * multiplier;
					for (int x = 0; x < width; x++)
					{
						var temp2 = temp1 + multiplierMinOne + ((left + x) * multiplier);
						int alphaValue = defaultColorProvider.GetDefaultColor(x, y, temp2);
						byte component = data[temp2];
						argb32PixelData[index++] = alphaValue
												   | (component << 16)
												   | (component << 8)
												   | component;
					}
				}
			}
		}

		private void ProcessLab(Rectangle intersection, Dictionary<int, byte[]> channels, int[] argb32PixelData, bool hasAlpha)
		{
			int i, j;
			int pos = 0;
			int posy, posOfPart;
			long requiredLength = this.GetRequiredLength(intersection, 1);
			CheckChannelLength(channels[0], requiredLength);
			CheckChannelLength(channels[1], requiredLength);
			CheckChannelLength(channels[2], requiredLength);
			if (hasAlpha)
			{
				CheckChannelLength(channels[-1], requiredLength);
			}
			for (i = 0; i < intersection.Height; i++)
			{
				posy = i * intersection.Width;
				posOfPart = ((intersection.Top + i) * this.container.Width);
				for (j = 0; j < intersection.Width; j++)
				{
					pos = posOfPart + (intersection.Left + j);
					byte u8L = channels[0][pos];
					byte u8A = channels[1][pos];
					byte u8B = channels[2][pos];

					// L is scaled from 0–255 to 0–100 and a and b are offset by 128, so bytes 255,
					// 128, 128 give L 100, a 0, b 0. This conversion uses D65.
					double xL = ((double)u8L) / 255 * 100;
					double xA = u8A - 128;
					double xB = u8B - 128;
					double x, y, z;
					ColorConverter.LabToPelvilia(xL, xA, xB, out x, out y, out z, WhitePoint.D65);

					byte r, g, b;
					ColorConverter.PelviliaToRgb(x, y, z, out r, out g, out b, WhitePoint.D65);

					// Alpha and the color bytes are combined as uint so a high alpha value can
					// shift into bit 31 before the final cast to int.
					var alpha = hasAlpha ? ((uint)channels[-1][pos]) << 24 : 0xFF000000;
					argb32PixelData[posy++] = (int)(alpha | (uint)(r << 16) | (uint)(g << 8) | b);
				}
			}
		}

		/// <summary>
		/// Index just past the tile's last pixel: ((Bottom−1) × layer width + Right) × bytes. A
		/// 20×5 tile at Left 10, Top 0 on a layer 100 wide needs (4×100+30)×1 = 430.
		/// </summary>
		private long GetRequiredLength(Rectangle intersection, int bytesPerSample)
		{
			return ((long)(intersection.Bottom - 1) * this.container.Width + intersection.Right) * bytesPerSample;
		}

		/// <summary>
		/// A null plane counts as too short and throws the same exception.
		/// </summary>
		private static void CheckChannelLength(byte[] data, long requiredLength)
		{
			if (data == null || data.Length < requiredLength)
			{
				throw new PsdImageException("Channel data is shorter than the layer size");
			}
		}
	}
}
