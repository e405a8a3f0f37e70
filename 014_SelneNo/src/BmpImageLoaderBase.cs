/*
 * Loads BMP pixel data one rectangle at a time, either as raw bytes in a chosen pixel format or as
 * 32-bit ARGB values. The outer loader reports the frame's format through RawDataSettings and
 * hands a BmpRawDataRowLoader to TileProcessor along with the target rectangle. Both row loaders
 * share BmpPixelLoaderBase.DecodeRawData, which picks RLE8, RLE4, the Dxt1Helpers path or plain
 * row reads according to the frame's compression. Subclasses supply FillArgb32Pixels and may
 * rewrite decoded bytes in PrepareRawData. LoadRawData and both transparency-mask steps read
 * BmpImage, so it needs to be set before loading.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SelneNo;
using SelneNo.FileFormats.Bmp;

/// <summary>
/// Represents base class for BMP raster image data loader.
/// </summary>
internal abstract class BmpImageLoaderBase : ImageDataReaderBase, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
	/// <summary>
	/// LoadRawData casts this to IProgressSource2, so a non-null options object has to implement
	/// that interface or the cast throws InvalidCastException.
	/// </summary>
	private readonly LoadOptions loadOptions;
	/// <summary>
	/// Backs the BmpImage property. LoadRawData reads the image's width and memory manager from it,
	/// and both transparency-mask steps read the image itself.
	/// </summary>
	private TypedWeakReference<BmpImage> bmpImage;

	/// <summary>
	/// Initializes a new instance of the <see cref="BmpImageLoaderBase" /> class.
	/// </summary>
	/// <param name="bitmapFile">The bitmap file.</param>
	/// <param name="dataOffset">The data offset.</param>
	/// <param name="colorPalette">The color palette.</param>
	/// <param name="loadOptions">The load options.</param>
	protected BmpImageLoaderBase(BitmapFile bitmapFile, StreamContainer dataOffset, IColorPalette colorPalette, LoadOptions loadOptions)
		: base(bitmapFile, dataOffset, colorPalette)
	{
		this.loadOptions = loadOptions;
	}

	public BmpImage BmpImage
	{
		get
		{
			BmpImage target = bmpImage.Target;
			return target;
		}
		set { this.bmpImage = new TypedWeakReference<BmpImage>(value); }
	}

	public RawDataSettings RawDataSettings
	{
		get
		{
			// A fresh settings object is built on every read: the palette comes from
			// GetActualColorPalette, the line size from the frame's row stride, and the pixel
			// format is matched to the frame's bit depth.
			RawDataSettings settings = new RawDataSettings();
			BitmapFile frameInfo = this.GetFrameInfo();
			settings.ColorPalette = this.GetActualColorPalette();
			settings.LineSize = frameInfo.GetRowStride();
			int bitsPerPixel = frameInfo.GetBitsPerPixel();

			switch (bitsPerPixel)
			{
			    case 1:
			        settings.PixelDataFormat = PixelDataFormat.RgbIndexed1Bpp;
			        break;
			    case 2:
			        settings.PixelDataFormat = PixelDataFormat.RgbIndexed2Bpp;
			        break;
			    case 4:
			        settings.PixelDataFormat = PixelDataFormat.RgbIndexed4Bpp;
			        break;
			    case 8:
			        settings.PixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
			        break;
			    case 16:
			        // For 16 bpp the loader itself is cast to Rgb555Rgb565Decoder, and its Is565
			        // flag chooses the 565 layout over the 555 layout.
			        settings.PixelDataFormat = (this as Rgb555Rgb565Decoder).Is565
			            ? PixelDataFormat.Rgb16Bpp565
			            : PixelDataFormat.Rgb16Bpp555;
			        break;
			    case 24:
			        settings.PixelDataFormat = PixelDataFormat.Rgb24Bpp;
			        break;
			    case 32:
			        settings.PixelDataFormat = PixelDataFormat.Rgb32Bpp;
			        break;
			    default:
			        // Any bit depth other than 1, 2, 4, 8, 16, 24 or 32 throws
			        // NotSupportedException, with the depth included in the message.
			        throw new NotSupportedException(StringDecoder.DecodeString(312610468) +
			                                        bitsPerPixel.ToString() + StringDecoder.DecodeString(312538682));
			}
			return settings;
		}
	}

	/// <summary>
	/// Gets a value indicating whether raw data can be loaded.
	/// </summary>
	public virtual bool IsRawDataAvailable
	{
		get
		{
			// Raw bytes are offered only when HasValidCompression is false. Frames for which it is
			// true are decoded through ReadRleIndexedData and converted by Dxt1Helpers instead.
			return !this.GetFrameInfo().HasValidCompression();
		}
	}

	/// <summary>
	/// Converts one decoded rectangle into ARGB ints. Stride is the number of decoded bytes per
	/// row, which BmpArgb32RowLoader derives from the length of the decoded buffer.
	/// </summary>
	public abstract void FillArgb32Pixels(int[] argbData, byte[] rawData, Rectangle rectangle, int stride);

	/// <summary>
	/// Loads area of raw data.
	/// </summary>
	/// <param name="targetRectangle">The target rectangle.</param>
	/// <param name="settings">The settings.</param>
	/// <param name="loader">The loader.</param>
	public void LoadRawData(Rectangle targetRectangle, RawDataSettings settings, IPartialRawDataLoader loader)
	{
	    BmpImage bmpImage = BmpImage;
	    // The whole image width lets the row loader tell full-width rectangles, which use the
	    // settings' LineSize, apart from partial ones.
	    BmpRawDataRowLoader rowLoader = new BmpRawDataRowLoader(this, settings, loader, bmpImage.Width);
	    rowLoader.MemoryMgr = bmpImage.GetMemoryManager();
		// TileProcessor is given the row loader for targetRectangle, with the load options serving
		// as the progress source.
		TileProcessor.Process(targetRectangle, rowLoader, (IProgressSource2)loadOptions);
    }

	/// <summary>
	/// Loads area of normalized <see cref="T:System.Drawing.Color" /> pixels.
	/// </summary>
	/// <param name="targetRectangle">The target rectangle.</param>
	/// <param name="loader">The loader.</param>
	public void LoadPartialArgb32Pixels(Rectangle targetRectangle, IPartialArgb32PixelLoader loader)
	{
		// Packs this loader, the rectangle and the pixel sink into an argument array. It passes
		// the array, with a resource stream and a string, to the invoker from Resources, and the
		// loading itself happens in the routine that invoker runs.
		object[] arguments = new object[3];
		arguments[0] = this;
		arguments[1] = targetRectangle;
		arguments[2] = loader;
		BridgeInvoker invoker = Resources.GetInvoker();
		Stream resourceStream = Resources.OpenResource();
		invoker.Invoke(resourceStream, "SMi;^1,CU:", arguments);
	}

	/// <summary>
	/// Hook called by BmpRawDataRowLoader.Process right after decoding, so a subclass can rewrite
	/// the decoded bytes in place before conversion. The base version does nothing.
	/// </summary>
	public virtual void PrepareRawData(byte[] data)
	{ }

    #region Nested type: BmpRawDataRowLoader

    /// <summary>
    /// Serves raw output one rectangle at a time: it decodes the source bytes, converts them to the
    /// requested PixelDataFormat, applies any transparency mask and passes the bytes to the
    /// caller's IPartialRawDataLoader. All settings are copied into fields at construction.
    /// </summary>
    private sealed class BmpRawDataRowLoader : BmpPixelLoaderBase, IPixelRowSink, IRegionInvalidator, IPixelSource
	{
		private readonly IPartialRawDataLoader loader;
        private readonly int imgWidth;
        private readonly PixelDataFormat pixelDataFormat;
        private readonly IColorPalette colorPalette;
        private readonly DitheringMethods ditheringMethod;
		private readonly IIndexedColorConverter indexedConverter;
		private readonly IColorConverter customConverter;
        private readonly int fallbackIndex;
        private readonly int lineSize;


        public BmpRawDataRowLoader(BmpImageLoaderBase frameDataLoader, RawDataSettings settings, IPartialRawDataLoader loader, int width)
			: base(frameDataLoader)
		{
			this.loader = loader;
            this.imgWidth = width;
            this.pixelDataFormat = settings.PixelDataFormat;
			this.colorPalette = settings.ColorPalette;
			this.ditheringMethod = settings.DitheringMethod;
			this.indexedConverter = settings.IndexedColorConverter;
			this.customConverter = settings.CustomColorConverter;
			this.fallbackIndex = settings.FallbackIndex;
			this.lineSize = settings.LineSize;
		}

		public void Process(Rectangle sourceRectangle)
		{
            byte[] sourceData = this.DecodeRawData(sourceRectangle);
			// PrepareRawData has to run after decoding and before the row converter reads
			// sourceData, so that the converter sees any changes a subclass makes.
			this.frameDataLoader.PrepareRawData(sourceData);
			BitmapFile frameInfo = this.frameDataLoader.GetFrameInfo();
            BitmapFile frameInfo2 = new BitmapFile();
            frameInfo2.InitializeDefaults();
            frameInfo2.SetWidth(frameInfo.GetWidth());
            frameInfo2.SetBitsPerPixel((ushort)this.pixelDataFormat.BitsPerPixel);

            // Output rows are packed at GetPaddedLineSize bytes each, with no gap between one row
            // and the next.
            byte[] outputBuffer = new byte[this.GetPaddedLineSize(sourceRectangle) * sourceRectangle.Height];
			// The converter comes from CreateRowConverter and writes the whole region, reading
			// from offset 0 of sourceData and writing from offset 0 of outputBuffer.
			this.CreateRowConverter(frameInfo, sourceRectangle).ReadRegion(sourceRectangle, sourceData, 0, outputBuffer, 0);
            ApplyTransparencyMaskWhenNeeded(outputBuffer, sourceRectangle);
			this.loader.Process(sourceRectangle, outputBuffer, sourceRectangle.Location, new Point(sourceRectangle.Right, sourceRectangle.Bottom));
	    }

		public ulong CalculateRawDataMemory(Rectangle sourceRectangle)
		{
			// The estimate is the source rectangle at its stride, plus the converted rows. The
			// converted row stride is computed for a frame of the full image width at the target
			// bit depth, not for the rectangle's width.
			ulong requiredMemory = SizeCalculator.SizeOf<byte>(this.frameDataLoader.GetPixelHeader(sourceRectangle).Stride * sourceRectangle.Height);
            BitmapFile info = new BitmapFile();
            info.InitializeDefaults();
            info.SetWidth(this.frameDataLoader.GetFrameInfo().GetWidth());
            info.SetBitsPerPixel((ushort)this.pixelDataFormat.BitsPerPixel);
            ulong num3 = SizeCalculator.SizeOf<byte>(info.GetRowStride() * sourceRectangle.Height);
			return requiredMemory + num3;
		}

		public ulong CalculateRawDataMemoryPerLine(Rectangle sourceRectangle)
		{ 
            // Single-row form of CalculateRawDataMemory: one source stride plus one converted row
            // stride.
            ulong requiredMemory = SizeCalculator.SizeOf<byte>(this.frameDataLoader.GetPixelHeader(sourceRectangle).Stride);
            BitmapFile info = new BitmapFile();
            info.InitializeDefaults();
            info.SetWidth(this.frameDataLoader.GetFrameInfo().GetWidth());
            info.SetBitsPerPixel((ushort)this.pixelDataFormat.BitsPerPixel);
            ulong num3 = SizeCalculator.SizeOf<byte>(info.GetRowStride());
            return requiredMemory + num3;
        }

        public ulong CalculateFixedMemorySize()
		{
			int num2 = Marshal.SizeOf(typeof(PixelHeader));
			// Four ints and one long come to 24 bytes at the usual marshaled sizes of 4 and 8. The
			// two bytes below add 2 more, all on top of PixelHeader's size.
			int num3 = (Marshal.SizeOf(typeof(int)) * 4) + Marshal.SizeOf(typeof(long));
			int num4 = Marshal.SizeOf(typeof(byte)) * 2;
            long width = num2 + num3 + num4;
            return (ulong)width;
		}

		private PixelRowConverter3 CreateRowConverter(BitmapFile frameInfo, Rectangle rectangle)
		{
			object[] arguments = new object[3];
			arguments[0] = this;
			arguments[1] = frameInfo;
			arguments[2] = rectangle;
			// The converter is produced by the routine the invoker runs, which is given this
			// loader, the frame info and the rectangle.
			return (PixelRowConverter3)Resources.GetInvoker().InvokeFunction(Resources.OpenResource(), "W&?Ii1,CU\"", arguments);
		}

		private int GetPaddedLineSize(Rectangle sourceRectangle)
		{
			int offset = sourceRectangle.Left;
			int right = sourceRectangle.Right;
            // A full-width rectangle reuses the configured LineSize, so row padding stays as the
            // settings give it.
            if ((offset == 0) && (right == this.imgWidth))
			{
				return this.lineSize;
			}
			int bitsPerPixel = this.pixelDataFormat.BitsPerPixel;
			// Otherwise the result counts the bytes from the one holding the first pixel to the
			// one holding the last, with no padding. For example, at 4 bpp with Left 3 and Right
			// 10 this gives (40 + 7) / 8 - 12 / 8 = 5 - 1 = 4 bytes.
			int num3 = (bitsPerPixel * offset) / 8;
			return (((bitsPerPixel * right) + 7) / 8) - num3;
		}

		private void ApplyTransparencyMaskWhenNeeded(byte[] buffer, Rectangle rectangle)
		{
			BmpImage bmpImage = this.frameDataLoader.BmpImage;	

			TransparencyMask transparencyMask = bmpImage.GetTransparencyMask();
			PixelDataFormat pixelDataFormat = this.pixelDataFormat;
			// Masking happens only for 32-bit Rgb or Bgr output, and only when the image has a
			// mask that reports itself compatible with the image.
			if (((transparencyMask != null) && transparencyMask.IsCompatibleImage(bmpImage))
                && ((pixelDataFormat.BitsPerPixel == 0x20) && (pixelDataFormat.PixelFormat == PixelFormat.Rgb || pixelDataFormat.PixelFormat == PixelFormat.Bgr )))
			{
				transparencyMask.ApplyMask(buffer, rectangle);
			}
		}
	}
    #endregion

    #region Nested types: BmpPixelLoaderBase, BmpArgb32RowLoader

    /// <summary>
    /// Shared by both row loaders: holds the owning frame loader and turns a rectangle of the
    /// stored frame into a decoded byte buffer.
    /// </summary>
    private class BmpPixelLoaderBase : MemoryManagedItem
	{
		protected readonly BmpImageLoaderBase frameDataLoader;

		protected BmpPixelLoaderBase(BmpImageLoaderBase frameDataLoader)
		{
			this.frameDataLoader = frameDataLoader;
		}

		protected byte[] DecodeRawData(Rectangle rectangle)
		{
			// The compression picks the decode path. RLE8 gives one byte per pixel and RLE4 gives
			// two pixels per byte. Frames where HasValidCompression is true go to
			// ReadRleIndexedData, and every other frame is copied row by row as stored.
			BitmapFile frameInfo = this.frameDataLoader.GetFrameInfo();
			if (frameInfo.GetCompression() == BitmapCompression.Rle8)
			{
				if (frameInfo.GetBitsPerPixel() != 8)
				{
                    throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312538982), frameInfo.GetBitsPerPixel()));
                }
				// One byte per pixel, in rows of rectangle.Width with no padding. The array starts
				// zeroed, so any pixel the stream never reaches stays at index 0.
				byte[] buffer = new byte[rectangle.Width * rectangle.Height];
				using (StreamSegment3 s = new StreamSegment3(this.frameDataLoader.GetStreamSource().Stream, null))
				{
                    s.Position = s.MainStream.Position; // move stream to current position from wrapper to wrapped
                    int scanLineOffset;
                    int scanLineAdder;
                    // A positive height means rows are stored bottom-up, so decoding starts at the
                    // last row and walks upward. A negative height means rows are stored top-down,
                    // starting from row 0.
                    if (frameInfo.GetHeight() >= 0)
                    {
                        scanLineOffset = frameInfo.GetHeight() - 1;
                        scanLineAdder = -1;
                    }
                    else
                    {
                        scanLineOffset = 0;
                        scanLineAdder = 1;
                    }
					ReadRle8(s, buffer, rectangle, frameInfo.GetWidth(), scanLineOffset, scanLineAdder);
				}
				return buffer;
			}
			if (frameInfo.GetCompression() == BitmapCompression.Rle4)
			{
				if (frameInfo.GetBitsPerPixel() != 4)
				{
					throw new NotSupportedException(
						string.Format(StringDecoder.DecodeString(312538879), frameInfo.GetBitsPerPixel()));
				}
				// Two 4-bit pixels share a byte, and rows are addressed as (area.Width + 1) / 2 bytes,
				// e.g. a 6×4 tile takes 12 bytes.
				byte[] buffer2 = new byte[((rectangle.Width + 1) / 2) * rectangle.Height];
				using (StreamSegment3 s2 = new StreamSegment3(this.frameDataLoader.GetStreamSource().Stream, null))
				{
                    s2.Position = s2.MainStream.Position; // move stream to current position from wrapper to wrapped

                    int scanLineOffset;
                    int scanLineAdder;
                    if (frameInfo.GetHeight() >= 0)
                    {
                        scanLineOffset = frameInfo.GetHeight() - 1;
                        scanLineAdder = -1;
                    }
                    else
                    {
                        scanLineOffset = 0;
                        scanLineAdder = 1;
                    }

                    ReadRle4(s2, buffer2, rectangle, frameInfo.GetWidth(), scanLineOffset, scanLineAdder);
				}
				return buffer2;
			}
			if (frameInfo.HasValidCompression())
			{
				return ReadRleIndexedData(rectangle);
			}
			// Uncompressed data: PixelHeader gives the bytes to read per row, the stream position
			// of the first row and the distance between rows.
			PixelHeader pixelHeader = this.frameDataLoader.GetPixelHeader(rectangle);
			byte[] buffer3 = new byte[pixelHeader.Stride * rectangle.Height];
			ReadRawIndexedData(buffer3, pixelHeader.Stride, pixelHeader.Offset, pixelHeader.LineStride, rectangle.Height);
			return buffer3;
		}

		/// <summary>
		/// Decodes RLE8 pairs of count and value, storing only the pixels that fall inside area.
		/// Rows the walk passes before reaching the area are parsed and then dropped.
		/// </summary>
		private static void ReadRle8(System.IO.Stream stream, byte[] output, Rectangle area, int width, int scanlineOffset, int scanLineAdder)
		{
			int x = 0;// column number
			int y = scanlineOffset;// row number

			// The loop ends once the row moves past the area in the step direction, or earlier on
			// an end-of-bitmap code.
			while ((scanLineAdder < 0 && y >= area.Top) || (scanLineAdder > 0 && y <= area.Bottom))
			{
				int length = stream.ReadByte();
				int item = stream.ReadByte();

				// If the stream ends in the middle of a pair, InvalidDataException is thrown.
				if (length == -1 || item == -1)
				{
					throw new InvalidDataException(StringDecoder.DecodeString(312538740));
				}

				if (length == 0)
				{
					if (item == 0)
					{
					    // End of scanline.
					    x = 0;
					    y += scanLineAdder;
					}
					else if (item == 1)
					{
						break;// End of bitmap.
					}
					else if (item == 2)
					{
					    // Delta.
					    length = stream.ReadByte();
					    item = stream.ReadByte();
					    // A delta moves right by the first byte and moves the second byte's number
					    // of rows in the step direction. Landing at or beyond the image width
					    // throws.
					    x += length & 0xFF;
					    y += (item & 0xFF) * scanLineAdder;
					    if (x >= width)
					    {
					        throw new IndexOutOfRangeException(StringDecoder.DecodeString(312538654));
					    }
					    
					}
					else
					{
					    // Absolute mode
					    int count = item & 0xFF;
					    // Absolute runs are padded to a 16-bit boundary. A count of 3 reads (24 +
					    // 15) / 16 * 2 = 4 bytes, and a count of 4 also reads 4.
					    int size = (((count * 8) + 15) / 16) * 2;
					    byte[] buffer = new byte[size];
					    stream.Read(buffer, 0, buffer.Length);

					    for (int j = 0; j < count; j++)
					    {
					        if (x == width)
					        {
					            // Once we hit the right hand edge of the image, forget the rest of this run.
					            break;
					        }

					        if (area.Contains(x, y))
					        {
					            // The index is relative to the area. With the area at (2, 5) and a
					            // width of 10, pixel (4, 7) goes to 2 * 10 + 2 = 22.
					            int index = ((y - area.Top) * area.Width) + (x - area.Left);
					            output[index] = buffer[j];
					        }

					        x++;
					    }
					}
				}
				else
				{
					// Encoded run: the value byte is repeated count times, clipped at the image
					// width.
					int count = length & 0xFF;
					for (int i = 0; i < count; i++)
					{
						if (x == width)
						{
							// Once we hit the right hand edge of the image, forget the rest of this run.
							break;
						}

						if (area.Contains(x, y))
						{
							int index = ((y - area.Top) * area.Width) + (x - area.Left);
							output[index] = (byte)item;
						}
						x++;
					}
				}
			}
		}

		/// <summary>
		/// Follows the same control flow as ReadRle8. Absolute runs go to ReadRle4Item and encoded
		/// runs to ReadRle4MultiTimes, and both advance xpixel through ref.
		/// </summary>
		private static void ReadRle4(System.IO.Stream stream, byte[] output, Rectangle area, int width, int startAt, int scanLineAdder)
		{
			int xpixel = 0;
			int ydown = startAt;

			while ((scanLineAdder < 0 && ydown >= area.Top) || (scanLineAdder > 0 && ydown <= area.Bottom))
			{
				var length = stream.ReadByte();
				var item = stream.ReadByte();
				if (length == -1 || item == -1)
				{
					throw new InvalidDataException(StringDecoder.DecodeString(312538740));
				}

				if (length == 0)
				{
					// Absolute mode
					if (item == 0)
					{
						// End of line.
						xpixel = 0;
						ydown += scanLineAdder;
						continue;
					}

					if (item == 1)
					{
						// End of bitmap.
						break;
					}

					if (item == 2)
					{
						length = stream.ReadByte();
						item = stream.ReadByte();
						xpixel += length & 0xFF;
						ydown += (item & 0xFF) * scanLineAdder;

						if (xpixel >= width)
						{
							throw new IndexOutOfRangeException(StringDecoder.DecodeString(312538654));
						}

						continue;
					}

					ReadRle4Item(stream, output, area, width, item, ref xpixel, ydown);
					continue;
				}

				ReadRle4MultiTimes(output, area, width, length, item, ref xpixel, ydown);
			}
		}

		/// <summary>
		/// Reads an absolute run of count 4-bit pixels, taking the high nibble of each byte first,
		/// with the run padded to a 16-bit boundary. A count of 5 reads (20 + 15) / 16 * 2 = 4
		/// bytes, and the last of them goes unused.
		/// </summary>
		private static void ReadRle4Item(System.IO.Stream stream, byte[] output, Rectangle area, int width, int item, ref int xpixel, int ydown)
		{
			int count;
			int j;
			byte[] buffer;

			count = item & 0xFF;
			int size = (((count * 4) + 15) / 16) * 2;
			buffer = new byte[size];
			stream.Read(buffer, 0, buffer.Length);

			var data = 0;
			for (j = 0; j < size; j++)
			{
				if (xpixel == width)
				{
					break;
				}

				byte d1 = (byte)(buffer[j] >> 4);
				if (area.Contains(xpixel, ydown))
				{
					// Packed index: two pixels per output byte, in rows of (area.Width + 1) / 2
					// bytes. An even offset from area.Left fills the high nibble and an odd offset
					// fills the low nibble.
					int index = ((ydown - area.Top) * ((area.Width + 1) / 2)) + ((xpixel - area.Left) / 2);

					if (((xpixel - area.Left) & 1) == 0)
					{
						// Nibbles are ORed into the buffer, which relies on the buffer starting
						// zeroed.
						output[index] = (byte)((d1 << 4) | output[index]);
					}
					else
					{
						output[index] = (byte)(output[index] | d1);
					}
				}

				xpixel += 1;

				data += 1;
				// The loop stops after count pixels, so an odd count leaves the low nibble of its
				// last byte unread.
				if (data >= count)
				{
					break;
				}

				byte d2 = (byte)(buffer[j] & 0xF);
				if (area.Contains(xpixel, ydown))
				{
					int index = ((ydown - area.Top) * ((area.Width + 1) / 2)) + ((xpixel - area.Left) / 2);

					if (((xpixel - area.Left) & 1) == 0)
					{
						output[index] = (byte)((d2 << 4) | output[index]);
					}
					else
					{
						output[index] = (byte)(output[index] | d2);
					}
				}

				xpixel += 1;

				data += 1;

				if (data >= count)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Encoded RLE4 run: writes length pixels that alternate between the high and low nibble of
		/// item. For example, length 5 with item 0x3A gives 3, A, 3, A, 3.
		/// </summary>
		private static void ReadRle4MultiTimes(byte[] output, Rectangle area, int width, int length, int item, ref int xpixel, int ydown)
		{
			int count;
			int j;
			byte d1;
			byte d2;
			count = length & 0xFF;

			d1 = (byte)(item >> 4);
			d2 = (byte)(item & 0xF);

			for (j = 0; j < count; j++)
			{
				if (xpixel == width)
				{
					break;
				}

				if (area.Contains(xpixel, ydown))
				{
					int index = ((ydown - area.Top) * ((area.Width + 1) / 2)) + ((xpixel - area.Left) / 2);
					bool hasPosition = ((xpixel - area.Left) & 1) == 0;
					byte d = (j % 2) == 0 ? d1 : d2;

					if (hasPosition)
					{
						output[index] = (byte)((d << 4) | output[index]);
					}
					else
					{
						output[index] = (byte)(output[index] | d);
					}
				}
				xpixel += 1;
			}
		}

		private byte[] ReadRleIndexedData(Rectangle rect)
		{
			// Reads Dxt1Helpers.ComputeBufferSize bytes, computed from the rectangle's width and
			// height, in a single read from the stream's current position.
			byte[] rowItemBuffer = new byte[Dxt1Helpers.ComputeBufferSize(rect.Width, rect.Height)];

			using (StreamSegment3 s = new StreamSegment3(this.frameDataLoader.GetStreamSource().Stream, null))
			{
				s.Position = s.MainStream.Position; // move stream to current position from wrapper to wrapped
				s.Read(rowItemBuffer, 0, rowItemBuffer.Length);
			}

			return rowItemBuffer;
		}

		/// <summary>
		/// Reads height rows of stride bytes into consecutive slots of buffer. It seeks before each
		/// row and advances the position by positionAdder, which can differ from stride.
		/// </summary>
		private void ReadRawIndexedData(byte[] buffer, int stride, long position, long positionAdder, int height)
		{
			int row = 0;
			using (StreamSegment3 s = new StreamSegment3(this.frameDataLoader.GetStreamSource().Stream, null))
			{
				while (row < height)
				{
					s.Position = position;
					s.Read(buffer, stride * row, stride);
					position += positionAdder;
					row += 1;
				}
			}
		}
	}

    /// <summary>
    /// Serves one rectangle as ARGB ints: it decodes the data, converts it through FillArgb32Pixels
    /// or the Dxt1Helpers path, applies any transparency mask and passes the ints to the caller's
    /// sink.
    /// </summary>
    private sealed class BmpArgb32RowLoader : BmpPixelLoaderBase, IPixelRowSink, IRegionInvalidator, IPixelSource
    {
        private readonly IPartialArgb32PixelLoader frameArgb32PixelsLoader;
        
        public BmpArgb32RowLoader(BmpImageLoaderBase frameDataLoader, IPartialArgb32PixelLoader frameArgb32PixelsLoader)
            : base(frameDataLoader)
        {
            this.frameArgb32PixelsLoader = frameArgb32PixelsLoader;
        }

        public void Process(Rectangle sourceRectangle)
        {
            int pixelCount = sourceRectangle.Width * sourceRectangle.Height;
            // The pixel cap is checked only when BitmapAllocator reports a positive limit. A
            // rectangle above that limit throws OutOfMemoryException before the buffer is
            // allocated.
            if (BitmapAllocator.GetMaxPixelCount() > 0)
            {
                if (pixelCount > BitmapAllocator.GetMaxPixelCount())
                    throw new OutOfMemoryException();
            }
            int[] buffer = new int[pixelCount];
            var data = this.DecodeRawData(sourceRectangle);
            // Stride is taken from the decoded buffer. An RLE8 tile 6 pixels wide and 4 high gives
            // 24 / 4 = 6, while an RLE4 tile of the same size gives 12 / 4 = 3.
            var stride = data.Length / sourceRectangle.Height;
            this.ConvertRawDataAndStore(buffer, data, sourceRectangle, stride);
            this.ApplyTransparencyMaskWhenNeeded(buffer, sourceRectangle);
            this.frameArgb32PixelsLoader.Process(sourceRectangle, buffer, sourceRectangle.Location, new Point(sourceRectangle.Right, sourceRectangle.Bottom));
        }

        public ulong CalculateArgb32Memory(Rectangle sourceRectangle)
        {
            // One int per pixel for the output, plus the source stride times the height for the
            // decoded bytes.
            ulong requiredMemory = SizeCalculator.SizeOf<int>(sourceRectangle.Width * sourceRectangle.Height);
            return requiredMemory + SizeCalculator.SizeOf<byte>(this.frameDataLoader.GetPixelHeader(sourceRectangle).Stride * sourceRectangle.Height);
        }

        public ulong CalculateArgb32MemoryPerLine(Rectangle sourceRectangle)
        {
            ulong requiredMemory = SizeCalculator.SizeOf<int>(sourceRectangle.Width);
            return requiredMemory + SizeCalculator.SizeOf<byte>(this.frameDataLoader.GetPixelHeader(sourceRectangle).Stride);
        }

        public ulong CalculateArgb32FixedMemorySize()
        {
            var size = SizeCalculator.SizeOf<int>(1) + SizeCalculator.SizeOf<byte>(1);
            return size;
        }

        private void ConvertRawDataAndStore(int[] argbData, byte[] rawData, Rectangle rectangle, int stride)
        {
            // Frames where HasValidCompression is true are converted by Dxt1Helpers.CompressDxt1
            // using the compression kind. All other frames are converted by the subclass's
            // FillArgb32Pixels.
            if (this.frameDataLoader.GetFrameInfo().HasValidCompression())
            {
                Dxt1Helpers.CompressDxt1(this.frameDataLoader.GetFrameInfo().GetCompression(), argbData, rawData, rectangle);
                return;
            }

            this.frameDataLoader.FillArgb32Pixels(argbData, rawData, rectangle, stride);
        }

        private void ApplyTransparencyMaskWhenNeeded(int[] buffer, Rectangle rectangle)
        {
            var bmpImage = this.frameDataLoader.BmpImage;
            var transparencyMask = bmpImage.GetTransparencyMask();
            // Unlike the raw path, ARGB output is masked whenever a compatible mask exists, with
            // no check on the pixel format.
            if ((transparencyMask != null) && transparencyMask.IsCompatibleImage(bmpImage))
            {
                transparencyMask.ApplyMask(buffer, rectangle);
            }
        }
    }
    #endregion
}
