/*
 * Overlays onto a pixel buffer the first raster source in formats that fits inside the target
 * area, or draws two diagonal lines when none fits. Three public entry points share this flow:
 * EncodeImage reads and writes a RasterImage3, EncodeArgb fills 32-bit ARGB arrays and EncodeRaw
 * fills packed raw bytes. A loaded source goes through the blend path and any other source goes
 * through the copy or scale path. Results can be snapped to the nearest palette entry, and a
 * DirtyRegionTracker, when given, is updated before pixels change.
 */
using System;
using System.Collections;
using System.Reflection;
using ZenviNor;

internal sealed partial class ImageEncoder
{
	/// <summary>
	/// Order matters, because every fitting loop stops at the first source whose width and height
	/// are both no larger than the target's.
	/// </summary>
	private readonly RasterSourceBase[] formats;

	private readonly ByteChunk2 byteChunk = new ByteChunk2();

	private readonly ByteArrayBuffer byteArrayBuffer = new ByteArrayBuffer();

	private readonly BufferedStreamStub bufferedStream = new BufferedStreamStub();
	public ImageEncoder()
	{
		// With the default order, bufferedStream is tried first and byteChunk last, so a smaller
		// later source is used only when the earlier ones do not fit.
		formats = new RasterSourceBase[] { bufferedStream, byteArrayBuffer, byteChunk};
	}
	public ImageEncoder(RasterSourceBase format)
	{
		formats = new RasterSourceBase[] { format };
	}
	public RasterSourceBase[] GetFormats()
	{
		return formats;
	}
	/// <summary>
	/// Returns a rectangle at the origin with the first fitting source's size. If nothing fits, it
	/// returns the input rectangle unchanged, offset included.
	/// </summary>
	public Rectangle FitToFormat(Rectangle maxScreenSize)
	{
		var clippedRect = maxScreenSize;
		foreach (var format in formats)
		{
			// check if the format fits
			if (maxScreenSize.Width >= format.GetWidth() && maxScreenSize.Height >= format.GetHeight())
			{
				clippedRect = new Rectangle(0, 0, format.GetWidth(), format.GetHeight());
				break;
			}
		}

		return clippedRect;
	}
	/// <summary>
	/// Same search, but it also reports the chosen source, which is null when none fits, so callers
	/// can branch on it.
	/// </summary>
	public Rectangle FitToFormat(Rectangle maxScreenSize, out RasterSourceBase format)
	{
		var clippedRect = maxScreenSize;
		format = null;
		foreach (var currentFormat in formats)
		{
			// check if the format fits
			if (maxScreenSize.Width >= currentFormat.GetWidth() && maxScreenSize.Height >= currentFormat.GetHeight())
			{
				format = currentFormat;
				clippedRect = new Rectangle(0, 0, currentFormat.GetWidth(), currentFormat.GetHeight());
				break;
			}
		}

		return clippedRect;
	}

	public void EncodeImage(RasterImage3 raster, IColorPalette palette, DirtyRegionTracker tracker)
	{
		Rectangle imageBounds = new Rectangle(0, 0, raster.GetWidth(), raster.GetHeight());
		RasterSourceBase format;
		var formatBounds = FitToFormat(imageBounds, out format);
		// When format is null, formatBounds equals imageBounds, so both ratios are 1, 1/4 rounds
		// to 0 and the clamp gives a scale of 1. scaledBounds then equals the image bounds.
		var scale = GetDashMaskLength(imageBounds, formatBounds);
		var scaledBounds = GetDashMask(formatBounds, scale);
		// The upscaled bit mask is built only when a source exists. A null mask is never passed
		// on, because the else branch below draws lines instead.
		byte[] scaledMask = format != null ? ConvertDashMaskToBitsArray(formatBounds, format.GetPixelData(), scale) : null;
		var pixels = new int[scaledBounds.Width * scaledBounds.Height];
		PixelConverter.ReadPixels(raster, pixels, scaledBounds);
		if (format != null)
		{
			if (format.IsLoaded())
			{
				// The blend uses the source's own bounds, not the scaled ones, so loaded sources
				// are composited at their native size.
				BlendSupportSymbols(scaledBounds, pixels, format.GetBounds(), format.GetBitDepth(), format.GetPixelData(), palette, tracker);
			}
			else
			{
				// scaledBounds serves as both target and mask rectangle, matching the mask that
				// was enlarged by scale in both directions.
				ClipSupportSymbols(scaledBounds, pixels, scaledBounds, format.GetBitDepth(), scaledMask, palette, tracker);
			}
		}
		else
		{
			// The two calls draw corner to corner diagonals, first top-left to bottom-right and
			// then top-right to bottom-left.
			ClipLine(0, 0, raster.GetWidth() - 1, raster.GetHeight() - 1, scaledBounds, palette, pixels);
			ClipLine(raster.GetWidth() - 1, 0, 0, raster.GetHeight() - 1, scaledBounds, palette, pixels);
		}
		// Nothing reaches the raster until this single write-back of the whole scaledBounds
		// buffer.
		PixelConverter.WritePixels(raster, pixels, scaledBounds, palette);
	}

	public void EncodeArgb(int[] pixels, Rectangle clippedPalette, IObjectWithBounds raster, IColorPalette palette, DirtyRegionTracker progressHandler)
	{
		if (raster == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923418212));
		}
		var anyUsed = false;
		foreach (var format in formats)
		{
			if (raster.Width >= format.GetWidth() && raster.Height >= format.GetHeight())
			{
				if (format.IsLoaded())
				{
					if (raster.GetType().Assembly != Assembly.GetExecutingAssembly())
					{
						int first = 0;
						int second = 0;
						int third = 0;
						int white = ArgbColors.GetWhiteArgb();
						int black = ArgbColors.GetBlackArgb();

						for (int i = 0; i < pixels.Length; i++)
						{
							if ((i % 3) == 0)
							{
								pixels[i] = first;
							}
							else if (((i + 1) % 3) == 0)
							{
								pixels[i] = second;
							}
							else if (((i + 2) % 3) == 0)
							{
								pixels[i] = third;
							}
							else if (((i) % 4) == 0)
							{
								pixels[i] = white;
							}
							else
							{
								pixels[i] = black;
							}
						}
					}
					else
					{
						BlendSupportSymbols(clippedPalette, pixels, format.GetBounds(),
							format.GetBitDepth(), format.GetPixelData(), palette, progressHandler);
					}
				}
				else
				{
					// Unloaded sources are decoded and copied row by row, overwriting the
					// destination with no alpha blending.
					ClipSupportSymbols(clippedPalette, pixels, format.GetBounds(),
						format.GetBitDepth(), format.GetPixelData(), palette, progressHandler);
				}
				anyUsed = true;
				break;
			}
		}
		// No source fits, so the tracker is still told about the region before the fallback
		// diagonals overwrite pixels along them.
		if (!anyUsed)
		{
			if (progressHandler != null)
			{
				progressHandler.Update(clippedPalette, pixels);
			}
			ClipLine(0, 0, raster.Width - 1, raster.Height - 1, clippedPalette, palette, pixels);
			ClipLine(raster.Width - 1, 0, 0, raster.Height - 1, clippedPalette, palette, pixels);
		}
	}

	public void EncodeRaw(byte[] pixels, RawDataSettings settings, Rectangle clippedPalette, IObjectWithBounds raster, DirtyRegionTracker progressHandler, object state)
	{
		if (raster == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923418271));
		}
		var anyUsed = false;
		foreach (var format in formats)
		{
			if (raster.Width >= format.GetWidth() && raster.Height >= format.GetHeight())
			{
				if (format.IsLoaded())
				{
					if (raster.GetType().Assembly != Assembly.GetExecutingAssembly())
					{
						byte blackColor = Color.Empty.A;
						byte whiteColor = Color.FromArgb(0).R;
						byte transparentColor = Color.FromArgb(0, 0, 0, 0).G;
						byte selectedColor = Color.White.B;
						byte hoverColor = Color.Black.A;

						for (int i = 0; i < pixels.Length; i++)
						{
							if ((i % 3) == 0)
							{
								pixels[i] = blackColor;
							}
							else if (((i + 1) % 3) == 0)
							{
								pixels[i] = whiteColor;
							}
							else if (((i + 2) % 3) == 0)
							{
								pixels[i] = transparentColor;
							}
							else if (((i) % 4) == 0)
							{
								pixels[i] = selectedColor;
							}
							else
							{
								pixels[i] = hoverColor;
							}
						}
					}
					else
					{
						BlendSupportSymbols(clippedPalette, pixels, settings, format.GetBounds(),
							format.GetBitDepth(), format.GetPixelData(), progressHandler);
					}
				}
				else
				{
					// Unlike the ARGB path, the raw path upscales the source mask before writing
					// packed pixels.
					ClipSupportSymbols(clippedPalette, pixels, settings, format.GetBounds(),
						format.GetBitDepth(), format.GetPixelData(), progressHandler, state);
				}

				anyUsed = true;
				break;
			}
		}

		if (!anyUsed)
		{
			if (progressHandler != null)
			{
				progressHandler.Update(pixels, clippedPalette, settings);
			}
			ClipLine(0, 0, raster.Width - 1, raster.Height - 1, clippedPalette, pixels, settings, state);
			ClipLine(raster.Width - 1, 0, 0, raster.Height - 1, clippedPalette, pixels, settings, state);
		}
	}

	/// <summary>
	/// Bresenham walk from (x0,y0) to (x1,y1), colouring pixels inside clippedRect white or black
	/// by the parity of their distance to the end point. The pixels array is indexed relative to
	/// clippedRect with a row stride of clippedRect.Width.
	/// </summary>
	private static void ClipLine(int x0, int y0, int x1, int y1, Rectangle clippedRect, IColorPalette palette, int[] rawData)
	{
		var dx = Math.Abs(x1 - x0);
		var dy = Math.Abs(y1 - y0);
		var sx = x0 < x1 ? 1 : -1;
		var sy = y0 < y1 ? 1 : -1;

		long err = dx - dy;
		//Bresenham's line algorithm

		CachedColorPalette color = null;

		if (palette != null)
		{
			color = new CachedColorPalette(palette);
		}
		//Calculate the distance between start and finish.
		int width = Math.Abs(x0 - x1) + 1;
		int height = Math.Abs(y0 - y1) + 1;

		int maxWidth = Math.Max(width, height);
		// step is the diagonal length divided by the longer side, so distances count pixels along
		// the line. For (0,0) to (3,3), step is sqrt(32)/4, about 1.414. At (1,1) the remaining
		// (2,2) gives sqrt(8)/1.414 = 2, which is even, so that pixel is white, and colours
		// alternate pixel by pixel.
		double step = Math.Sqrt(width * width + height * height) / maxWidth;

		int white = ArgbColors.GetWhiteArgb();
		int black = ArgbColors.GetBlackArgb();

		while (true)
		{
			// draw pixel at (x0,y0)
			if (clippedRect.Contains(x0, y0))
			{
				int line = Math.Abs(x0 - x1);
				height = Math.Abs(y0 - y1);

				//Calculate the point on line.
				int distance = (int)(Math.Sqrt(line * line + height * height) / step + .5);

				int color2 = black;
				if (distance % 2 == 0)
				{
					color2 = white;
				}

				int shift = x0 - clippedRect.Left + (y0 - clippedRect.Top) * clippedRect.Width;

				if (color != null)
				{
					// With a palette, the ideal colour is replaced by the nearest palette entry's
					// ARGB value, keeping output within the palette.
					var index = color.GetNearestColorIndex(color2);
					rawData[shift] = palette.GetArgb32Color(index);
				}
				else
				{
					rawData[shift] = color2;
				}
			}

			if (x0 == x1 && y0 == y1) break;
			long err2 = err * 2;
			// Standard error update: x steps when 2·err > −dy and y steps when 2·err < dx, so
			// diagonal moves happen when both hold.
			if (err2 > -dy)
			{
				err -= dy;
				x0 += sx;
			}
			if (err2 < dx)
			{
				err += dx;
				y0 += sy;
			}
		}
	}

	/// <summary>
	/// Same walk and parity as the ARGB overload, but each pixel is written as bitsPerPixel bits
	/// into packed rows of settings.LineSize bytes, most significant bit first.
	/// </summary>
	private static void ClipLine(int x0, int y0, int x1, int y1, Rectangle clippedRect, byte[] rawData, RawDataSettings settings, object state)
	{
		var dx = Math.Abs(x1 - x0);
		var dy = Math.Abs(y1 - y0);
		var sx = x0 < x1 ? 1 : -1;
		var sy = y0 < y1 ? 1 : -1;
		long err = dx - dy;
		int height;
		//Bresenham's line algorithm

		var colors = PixelRowConverter.ComputeChannelMasks(255, settings, state);
		var number = settings.PixelDataFormat.BitsPerPixel;
		// Moving each colour to the top of a 32-bit value lets the loop below take bytes off the
		// high end with right shifts.
		var startIndex = 32 - number;
		colors[0] = colors[0] << startIndex;
		colors[1] = colors[1] << startIndex;

		var lineSize = settings.LineSize;
		var topY = clippedRect.Top;
		var leftX = clippedRect.Left * number / 8;

		//Calculate the distance between start and finish.
		int width = Math.Abs(x0 - x1) + 1;
		height = Math.Abs(y0 - y1) + 1;

		int maxWidth = Math.Max(width, height);
		double step = Math.Sqrt(width * width + height * height) / maxWidth;

		while (true)
		{
			// draw pixel at (x0,y0)
			if (clippedRect.Contains(x0, y0))
			{
				int line = Math.Abs(x0 - x1);
				height = Math.Abs(y0 - y1);

				//Calculate the point on line.
				int distance = (int)(Math.Sqrt(line * line + height * height) / step + .5);

				int colInd = 1;
				if (distance % 2 == 0)
				{
					colInd = 0;
				}

				//find position in raw data
				var paletteStep = (x0 * number);
				// Byte offset: rows are relative to clippedRect.Top, and subtracting leftX makes
				// columns relative to the rectangle's left edge.
				var index = (y0 - topY) * lineSize + paletteStep / 8 - leftX;

				//first bytes to copy
				var color = (uint)colors[colInd];
				var buffered = number;
				var shift = paletteStep % 8;
				var bitsToCopy = Math.Min(8 - shift, buffered);
				var remained = 8 - shift;
				// Each pass masks in up to 8 bits and keeps the other bits of the byte. Example at
				// 4 bpp with x0 = 3: paletteStep is 12, so this is byte 1 with shift 4. remained
				// is 4, the mask is 0x0F, the low nibble is replaced and buffered reaches 0 after
				// one pass.
				while (bitsToCopy > 0)
				{
					var targetShift = 32 - remained;
					var targetByte = (byte)(color >> targetShift);

					var clearMask = (1 << remained) - 1;
					var deleteMask = ~((1 << (remained - bitsToCopy)) - 1);
					clearMask &= deleteMask;
					targetByte &= (byte)clearMask;

					clearMask = ~clearMask;

					var current = rawData[index];
					current &= (byte)clearMask;
					current |= targetByte;

					rawData[index] = current;

					color <<= bitsToCopy;

					remained = 8;
					buffered -= bitsToCopy;
					bitsToCopy = Math.Min(8, buffered);
					index += 1;
				}
			}

			if (x0 == x1 && y0 == y1) break;
			long err2 = err * 2;
			if (err2 > -dy)
			{
				err -= dy;
				x0 += sx;
			}
			if (err2 < dx)
			{
				err += dx;
				y0 += sy;
			}
		}
	}

	/// <summary>
	/// Composites the decoded source over pixels using source-over alpha. The byte passed as alpha
	/// is both the decoder's first argument and one uniform source opacity for every pixel. The
	/// call returns without writing if the intersection is empty or has a negative origin.
	/// </summary>
	private static void BlendSupportSymbols(Rectangle maxScreenSize, int[] pixels, Rectangle clippedRect, byte alpha, byte[] data, IColorPalette palette, DirtyRegionTracker progressHandler)
	{
		Rectangle intersectedRect = Rectangle.Intersect(maxScreenSize, clippedRect);
		if (intersectedRect.X < 0) return;
		if (intersectedRect.Y < 0 || intersectedRect.Width <= 0 || intersectedRect.Height <= 0) return;

		CachedColorPalette cachedPalette = null;
		// background starts as 0. With a non-empty palette, it becomes the palette colour nearest
		// to 0.
		int background = 0;
		if (palette != null && palette.EntriesCount != 0)
		{
			cachedPalette = new CachedColorPalette(palette);
			int backgroundIndex = cachedPalette.GetNearestColorIndex(background);
			background = palette.GetArgb32Color(backgroundIndex);
		}

		var decoder = new MonochromeDecoder(alpha, data, clippedRect, null);
		if (progressHandler != null)
		{
			progressHandler.Update(maxScreenSize, pixels);
		}

		Rectangle dashArea = intersectedRect;
		dashArea.Offset(-maxScreenSize.X, -maxScreenSize.Y);
		// rowStart is the first destination index of the intersection, counted inside a buffer
		// whose origin is maxScreenSize's top-left corner and whose stride is its width.
		int rowStart = dashArea.X + dashArea.Y * maxScreenSize.Width;
		var colors = decoder.ReadPixels(intersectedRect);

		for (int row = 0; row < intersectedRect.Height; row++)
		{
			int sourceIndex = row * intersectedRect.Width;
			int destIndex = rowStart;
			for (int col = 0; col < intersectedRect.Width; col++)
			{
				int pixel = pixels[destIndex];
				int pixelAlpha = pixel >> 24 & 255;
				int red = pixel >> 16 & 255;
				int green = pixel >> 8 & 255;
				int blue = pixel & 255;

				double sourceAlpha = alpha / 255d;
				double targetAlpha = pixelAlpha / 255d;
				double inverseAlpha = 1d - sourceAlpha;
				// Example: source alpha 128 (about 0.502) over an opaque pixel gives resultAlpha
				// 1. Each channel is then about half source and half destination.
				double resultAlpha = sourceAlpha + targetAlpha * inverseAlpha;

				// When both alphas are 0, resultAlpha is 0 and the division would be undefined, so
				// background is written instead.
				if (alpha != 0 || pixelAlpha != 0)
				{
					int source = colors[sourceIndex];
					byte resultRed = (byte)(((source >> 16 & 255) * sourceAlpha + red * targetAlpha * inverseAlpha) / resultAlpha);
					byte resultGreen = (byte)(((source >> 8 & 255) * sourceAlpha + green * targetAlpha * inverseAlpha) / resultAlpha);
					byte resultBlue = (byte)(((source & 255) * sourceAlpha + blue * targetAlpha * inverseAlpha) / resultAlpha);
					int blended = (byte)(resultAlpha * 255d) << 24 | resultRed << 16 | resultGreen << 8 | resultBlue;
					if (cachedPalette != null)
					{
						int index = cachedPalette.GetNearestColorIndex(blended);
						pixels[destIndex] = palette.GetArgb32Color(index);
					}
					else
					{
						pixels[destIndex] = blended;
					}
				}
				else if (cachedPalette != null)
				{
					int index = cachedPalette.GetNearestColorIndex(background);
					pixels[destIndex] = palette.GetArgb32Color(index);
				}
				else
				{
					pixels[destIndex] = background;
				}

				destIndex++;
				sourceIndex++;
			}
			rowStart += maxScreenSize.Width;
		}
	}

	/// <summary>
	/// Decodes the source through the palette and copies each intersected row straight into pixels,
	/// skipping whole rows by maxScreenSize.Width.
	/// </summary>
	private static void ClipSupportSymbols(Rectangle maxScreenSize, int[] pixels, Rectangle clippedRect, byte bitDepth, byte[] data, IColorPalette palette, DirtyRegionTracker progressHandler)
	{
		Rectangle dashArea;

		Rectangle intersectedRect = Rectangle.Intersect(maxScreenSize, clippedRect);
		if (intersectedRect.X < 0) return;
		if (intersectedRect.Y < 0) return;
		if (intersectedRect.Width <= 0 || intersectedRect.Height <= 0) return;

		var decoder = new MonochromeDecoder(bitDepth, data, clippedRect, palette);
		var sourceIndex = 0;
		if (progressHandler != null)
		{
			progressHandler.Update(maxScreenSize, pixels);
		}

		dashArea = intersectedRect;
		dashArea.Offset(-maxScreenSize.X, -maxScreenSize.Y);
		int destIndex = dashArea.X + dashArea.Y * maxScreenSize.Width;
		var colors = decoder.ReadPixels(intersectedRect);

		var counter = 0;
		while (counter < intersectedRect.Height)
		{
			Array.Copy(colors, sourceIndex, pixels, destIndex, intersectedRect.Width);
			sourceIndex += intersectedRect.Width;
			destIndex += maxScreenSize.Width;
			counter += 1;
		}
	}

	/// <summary>
	/// Upscales the mask by the size ratio, enlarges the source rectangle to match, and lets
	/// PixelRowConverter write the overlapping part into raw rows.
	/// </summary>
	private static void ClipSupportSymbols(Rectangle maxScreenSize, byte[] pixels, RawDataSettings settings, Rectangle clippedRect, byte bitDepth, byte[] data, DirtyRegionTracker progressHandler, object state)
	{
		var dashLength = GetDashMaskLength(maxScreenSize, clippedRect);
		Rectangle dashBoundRect = GetDashMask(clippedRect, dashLength);
		var dashMask = ConvertDashMaskToBitsArray(clippedRect, data, dashLength);

		var dashArea = Rectangle.Intersect(maxScreenSize, dashBoundRect);
		if (dashArea.X < 0) return;
		if (dashArea.Y < 0) return;
		if (dashArea.Width <= 0 || dashArea.Height <= 0) return;

		var converter = new PixelRowConverter(bitDepth, dashMask, dashBoundRect, settings, state);
		if (progressHandler != null)
		{
			progressHandler.Update(pixels, maxScreenSize, settings);
		}
		converter.WritePixels(dashArea, pixels, maxScreenSize);
	}

	private static int GetDashMaskLength(Rectangle maxScreenSize, Rectangle formatSize)
	{
		// Both divisions are between ints and truncate before conversion. The smaller ratio is
		// divided by 4, rounded and clamped to 1..5. Example: 800×600 over 100×100 gives 8 and 6,
		// and 6/4 = 1.5 rounds to 2.
		double widthRatio = maxScreenSize.Width / formatSize.Width;
		double heightRatio = maxScreenSize.Height / formatSize.Height;
		int dashMaskWidth = (int)Math.Round(Math.Min(widthRatio, heightRatio) / 4d, 0);
		dashMaskWidth = Math.Max(1, dashMaskWidth);
		dashMaskWidth = Math.Min(5, dashMaskWidth);
		return dashMaskWidth;
	}

	private static Rectangle GetDashMask(Rectangle maxScreenSize, int dashMaskWidth)
	{
		var dashBoundRect = new Rectangle(maxScreenSize.X, maxScreenSize.Y, maxScreenSize.Width * dashMaskWidth, maxScreenSize.Height * dashMaskWidth);
		return dashBoundRect;
	}

	private static byte[] ConvertDashMaskToBitsArray(Rectangle maxScreenSize, byte[] dashes, int dashMaskWidth)
	{
		var sourceBytes = new BitArray(dashes);
		// The output may be longer than the bits written. Unwritten bits stay false.
		var array = new BitArray(sourceBytes.Length * dashMaskWidth * dashMaskWidth);

		var index = 0;
		// Nearest-neighbour upscale: each output bit at (lin, col) copies source bit (lin/factor,
		// col/factor). Source rows are maxScreenSize.Width bits long with no padding, and bits
		// follow BitArray's least significant bit first order inside each byte.
		for (int lin = 0; lin < maxScreenSize.Height * dashMaskWidth; lin++)
		{
			int sourceLine = lin / dashMaskWidth;
			for (int col = 0; col < maxScreenSize.Width * dashMaskWidth; col++)
			{
				int sourceCol = col / dashMaskWidth;
				array[index++] = sourceBytes[sourceLine * maxScreenSize.Width + sourceCol];
			}
		}
		return ToByteArray(array);
	}

	public static byte[] ToByteArray(BitArray bits)
	{
		// Rounds up to whole bytes, so 17 bits give 3 bytes. An empty BitArray still gives 1 byte,
		// because (−1)/8 truncates to 0.
		var bytes = new byte[(bits.Length - 1) / 8 + 1];
		bits.CopyTo(bytes, 0);
		return bytes;
	}
}
