/*
 * Converts rows of packed 32-bit ARGB pixels (alpha in bits 24–31, then red, green, blue) into
 * TIFF sample bytes: palette indices of 1 to 32 bits, premultiplied, table-converted or reordered
 * color, and differenced variants. Each converter's ConvertRow reads count pixels from index and
 * writes into the inherited buffer at bufferOffset. It then stores the advanced offset so the next
 * call continues there. Sub-byte writers also carry bitOffset, and differencing writers carry
 * their last values across calls. Palette writers match colors through a CachedColorPalette built
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;

internal abstract partial class TiffDecoderBase : TiffBufferedRaster
{
	/// <summary>
	/// Writes four bytes per pixel: the palette index left-aligned in a big-endian 16-bit field,
	/// the alpha byte, and a constant 255.
	/// </summary>
	private sealed class PaletteIndex32Converter : TiffWriterBase
	{
		private CachedColorPalette quantizer;

		public PaletteIndex32Converter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 32, memoryTracker)
		{
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected PaletteIndex32Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette palette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			// shift left-aligns the index within 16 bits. With indexBits 4, shift is 12 and index
			// 3 becomes 0x3000, written as 0x30 then 0x00.
			int indexBits = TiffStripReaderBase.CeilLog2(palette.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				// The color is matched with alpha forced opaque, so only RGB picks the index and
				// alpha is written separately. The arithmetic shift keeps sign bits, but the byte
				// cast keeps only the low eight, so alpha 0xFF writes 255.
				int colorIndex = palette.GetNearestColorIndex(unchecked((int)0xFF000000) | pixel) << shift & 0xFFFF;
				int alpha = pixel >> 24;
				output[offset++] = (byte)(colorIndex >> 8);
				output[offset++] = (byte)colorIndex;
				output[offset++] = (byte)alpha;
				output[offset++] = 255;
			}
			bufferOffset = offset;
		}
	}

	/// <summary>
	/// Packs one bit per pixel, most significant bit first; only palette index 1 sets a bit, and
	/// every other index clears it.
	/// </summary>
	private sealed class Bilevel1BitConverter : TiffWriterBase
	{
		private IColorPalette palette;
		private CachedColorPalette quantizer;

		public Bilevel1BitConverter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 1, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756930));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Bilevel1BitConverter()
		{
		}

		/// <summary>
		/// Copies the cursors into a BitPackingState and invokes its PackBits through
		/// NativeMemory.PinAndInvoke with the pixel array. It then copies the advanced byte offset
		/// and bit position back, so a partly filled byte continues on the next call. The color
		/// cache is created per call, so cached lookups are shared only within one call.
		/// </summary>
		protected override unsafe void ConvertRow(int[] pixels, int index, int count)
		{
			BitPackingState state = new BitPackingState();
			state.remaining = count;
			state.sourceIndex = index;
			CachedColorPalette colorPalette = quantizer;
			state.lookup = colorPalette.NearestColorIndexFunc;
			state.buffer = buffer;
			state.bufferOffset = bufferOffset;
			state.bitPosition = bitOffset;
			state.cache = new Dictionary<int, int>();
			NativeMemory.PinAndInvoke(pixels, null, new NativeMemory.IntPairAction(state.PackBits));
			bufferOffset = state.bufferOffset;
			bitOffset = state.bitPosition;
		}

		/// <summary>
		/// Holds the mutable cursors that PackBits updates, since it runs as an IntPairAction
		/// delegate with only two pointer parameters.
		/// </summary>
		internal sealed class BitPackingState
		{
			/// <summary>
			/// Bit being written next: 7 is the most significant bit, counting down to 0.
			/// </summary>
			internal int bitPosition;
			internal int remaining;
			internal byte[] buffer;
			internal int bufferOffset;
			internal int sourceIndex;
			internal Dictionary<int, int> cache;
			internal int colorIndex;
			internal Func<int, int> lookup;

			public BitPackingState()
			{
			}

			/// <summary>
			/// Each pass fills the rest of the current byte, with pixelCount as bitPosition + 1
			/// capped by remaining. Example: bitPosition 2 and remaining 10 write three pixels into
			/// bits 2, 1 and 0. bitPosition then drops to -1, so it resets to 7 and bufferOffset
			/// moves on. The byte is read first so bits from earlier calls survive.
			/// </summary>
			internal unsafe void PackBits(int* source, int* unused)
			{
				while (remaining > 0)
				{
					int pixelCount = Math.Min(bitPosition + 1, remaining);
					byte value = buffer[bufferOffset];
					for (int i = 0; i < pixelCount; i++)
					{
						int color = source[sourceIndex++];
						// Caches each distinct color's index so repeated colors skip the palette
						// lookup.
						if (!cache.TryGetValue(color, out colorIndex))
						{
							colorIndex = lookup.Invoke(color);
							cache.Add(color, colorIndex);
						}
						byte mask = (byte)(1 << bitPosition);
						if (colorIndex == 1)
						{
							value |= mask;
						}
						else
						{
							value &= (byte)~mask;
						}
						bitPosition--;
					}
					buffer[bufferOffset] = value;
					remaining -= pixelCount;
					if (bitPosition < 0)
					{
						bitPosition = 7;
						bufferOffset++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes each channel's difference from the previous pixel in R, G, B, A order, stepping
	/// rowStride bytes per pixel. Predecessors start from residualBits0–3 and are saved back there,
	/// so a row split across calls keeps one running difference.
	/// </summary>
	private sealed class Delta32Converter : TiffBitPackedReaderBase
	{
		private int rowStride;

		public Delta32Converter(TiffOptions options, int width, int height, int bitsPerPixel, int rowStride, MemoryTracker memoryTracker)
			: base(options, width, height, bitsPerPixel, memoryTracker)
		{
			this.rowStride = rowStride;
		}

		[DefaultConstructor]
		protected Delta32Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			byte[] output = buffer;
			int offset = bufferOffset;
			byte previousRed = residualBits0;
			byte previousGreen = residualBits1;
			byte previousBlue = residualBits2;
			byte previousAlpha = residualBits3;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// Byte subtraction wraps modulo 256: previous red 250 and red 4 give 10, and 250 +
				// 10 wraps back to 4.
				output[offset] = (byte)(red - previousRed);
				output[offset + 1] = (byte)(green - previousGreen);
				output[offset + 2] = (byte)(blue - previousBlue);
				output[offset + 3] = (byte)(alpha - previousAlpha);
				offset += rowStride;
				previousAlpha = alpha;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			bufferOffset = offset;
			residualBits0 = previousRed;
			residualBits1 = previousGreen;
			residualBits2 = previousBlue;
			residualBits3 = previousAlpha;
			ResetResidualBits(count);
		}
	}

	/// <summary>
	/// Writes three bytes per pixel, each color scaled by alpha/255; alpha itself is not written.
	/// </summary>
	private sealed class PremultipliedRgb24Converter : TiffWriterBase
	{
		public PremultipliedRgb24Converter(TiffOptions options, int width, int height, int samplesPerPixel, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 24, memoryTracker)
		{
		}

		[DefaultConstructor]
		protected PremultipliedRgb24Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			byte[] output = buffer;
			int offset = bufferOffset;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				float alpha = (pixel >> 24 & 255) / 255f;
				// The float product is truncated: red 200 with alpha 128 gives 200 × 0.50196 ≈
				// 100.39, written as 100. Alpha 0 writes black, and alpha 255 keeps the color.
				byte red = (byte)((pixel >> 16 & 255) * alpha);
				byte green = (byte)((pixel >> 8 & 255) * alpha);
				byte blue = (byte)((pixel & 255) * alpha);
				output[offset++] = red;
				output[offset++] = green;
				output[offset++] = blue;
			}
			bufferOffset = offset;
		}
	}

	/// <summary>
	/// Same differencing as Delta32Converter for three channels, at a fixed three bytes per pixel,
	/// with predecessors kept in residualBits0–2.
	/// </summary>
	private sealed class Delta24Converter : TiffBitPackedReaderBase
	{
		public Delta24Converter(TiffOptions options, int width, int height, MemoryTracker memoryTracker)
			: base(options, width, height, 24, memoryTracker)
		{
		}

		[DefaultConstructor]
		protected Delta24Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			byte[] output = buffer;
			int offset = bufferOffset;
			int previousRed = residualBits0;
			int previousGreen = residualBits1;
			int previousBlue = residualBits2;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				int red = pixel >> 16 & 255;
				int green = pixel >> 8 & 255;
				int blue = pixel & 255;
				output[offset] = (byte)(red - previousRed);
				output[offset + 1] = (byte)(green - previousGreen);
				output[offset + 2] = (byte)(blue - previousBlue);
				offset += 3;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			bufferOffset = offset;
			residualBits0 = (byte)previousRed;
			residualBits1 = (byte)previousGreen;
			residualBits2 = (byte)previousBlue;
			ResetResidualBits(count);
		}
	}

	/// <summary>
	/// Writes the difference between consecutive 8-bit palette indices, one byte per pixel; the
	/// byte cast keeps only the low eight bits of an index.
	/// </summary>
	private sealed class Delta8PaletteConverter : TiffWriterBase
	{
		private IColorPalette palette;
		private byte previousIndex;
		private CachedColorPalette quantizer;

		public Delta8PaletteConverter(TiffOptions options, int width, int height, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, 1, 8, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756909));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Delta8PaletteConverter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette colorPalette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			byte previous = previousIndex;
			for (int i = 0; i < count; i++)
			{
				byte colorIndex = (byte)colorPalette.GetNearestColorIndex(pixels[index++]);
				output[offset++] = (byte)(colorIndex - previous);
				previous = colorIndex;
			}
			bufferOffset = offset;
			// When this call's count uses up remainingSamples, the predecessor resets to 0 so the
			// next run starts from an absolute index. Otherwise the last index carries over.
			// Example: previous 0 and indices 5 then 3 write 5 and 254 (3 − 5 wrapped).
			if (remainingSamples - count == 0L)
			{
				previousIndex = 0;
				return;
			}
			previousIndex = previous;
		}
	}

	/// <summary>
	/// Writes one byte per pixel holding the nearest palette index.
	/// </summary>
	private sealed class Palette8Converter : TiffWriterBase
	{
		private IColorPalette palette;
		private CachedColorPalette quantizer;

		public Palette8Converter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 8, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756920));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Palette8Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette colorPalette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			for (int i = 0; i < count; i++)
			{
				byte colorIndex = (byte)colorPalette.GetNearestColorIndex(pixels[index++]);
				output[offset++] = colorIndex;
			}
			bufferOffset = offset;
		}
	}

	/// <summary>
	/// Composites each pixel over the options' background color. It then writes three table-derived
	/// values as 16-bit samples whose second byte is zero, six bytes per pixel.
	/// </summary>
	private sealed class AlphaBlend48Converter : YCbCrTiffConverter
	{
		public AlphaBlend48Converter(int width, int height, int samplesPerPixel, TiffOptions options, MemoryTracker memoryTracker)
			: base(width, height, samplesPerPixel, 48, options, memoryTracker)
		{
		}

		[DefaultConstructor]
		protected AlphaBlend48Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			int[] table = conversionTable;
			byte[] output = buffer;
			int offset = bufferOffset;
			Color background = options.GetBackgroundColor();
			int backgroundRed = background.R;
			background = options.GetBackgroundColor();
			int backgroundGreen = background.G;
			background = options.GetBackgroundColor();
			int backgroundBlue = background.B;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				int alpha = pixel >> 24 & 255;
				int red = pixel >> 16 & 255;
				int green = pixel >> 8 & 255;
				int blue = pixel & 255;
				// Integer over-blend: alpha 0 yields the background channel and alpha 255 the
				// pixel channel. Red 255 at alpha 51 over background red 0 gives 13005 / 255 = 51.
				red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
				green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
				blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;
				// The table is read as nine 256-entry blocks, one per channel for each output:
				// 0/256/512 for the first, 1536/1792/2048 for the second, 768/1024/1280 for the
				// third. Addition binds tighter than >>, so the whole sum drops 16 fraction bits.
				int first = table[red] + table[green + 256] + table[blue + 512] >> 16;
				int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
				int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
				// The fixed-point sums can fall outside 0–255, so each is clamped before being
				// stored as a byte.
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				output[offset] = (byte)first;
				output[offset + 1] = 0;
				output[offset + 2] = (byte)second;
				output[offset + 3] = 0;
				output[offset + 4] = (byte)third;
				output[offset + 5] = 0;
				offset += 6;
			}
			bufferOffset = offset;
		}
	}

	/// <summary>
	/// Adds no row conversion of its own; 48 bits per pixel and 3 channels go to
	/// TiffChannelWriterBase.
	/// </summary>
	private sealed class Rgb48Converter : TiffChannelWriterBase
	{
		public Rgb48Converter(TiffOptions options, int width, int height, int samplesPerPixel, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 48, 3, memoryTracker)
		{
		}
	}

	/// <summary>
	/// Adds no row conversion of its own and forwards bitsPerPixel to TiffRowWriter.
	/// </summary>
	private sealed class PlanarPixelConverter : TiffRowWriter
	{
		public PlanarPixelConverter(TiffOptions options, int width, int height, int samplesPerPixel, int bitsPerSample, int bitsPerPixel, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, bitsPerPixel, memoryTracker)
		{
		}
	}

	private sealed class MultiChannelConverter : TiffChannelWriterBase
	{
		public MultiChannelConverter(TiffOptions options, int width, int height, int samplesPerPixel, int bitsPerPixel, int channelCount, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, bitsPerPixel, channelCount, memoryTracker)
		{
		}
	}

	/// <summary>
	/// Writes each palette index as two bytes, high byte first, without the left alignment
	/// Palette16IndexConverter applies.
	/// </summary>
	private sealed class Palette16Converter : TiffWriterBase
	{
		private IColorPalette palette;
		private CachedColorPalette quantizer;

		public Palette16Converter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 16, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756948));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Palette16Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette colorPalette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			for (int i = 0; i < count; i++)
			{
				int colorIndex = colorPalette.GetNearestColorIndex(pixels[index++]);
				output[offset++] = (byte)(colorIndex >> 8);
				output[offset++] = (byte)colorIndex;
			}
			bufferOffset = offset;
		}
	}

	private sealed class Rgb48PlanarConverter : TiffRowWriter
	{
		public Rgb48PlanarConverter(TiffOptions options, int width, int height, int samplesPerPixel, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 48, memoryTracker)
		{
		}
	}

	/// <summary>
	/// Packs two 4-bit indices per byte, high nibble first, carrying a partly filled byte between
	/// calls through bitOffset.
	/// </summary>
	private sealed class Palette4Converter : TiffWriterBase
	{
		private IColorPalette palette;
		private CachedColorPalette quantizer;

		public Palette4Converter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 4, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756919));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Palette4Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette colorPalette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			int bitPosition = bitOffset;
			while (count > 0)
			{
				// bitPosition is 7 at a fresh byte and 3 after its high nibble, so (bitPosition +
				// 1) >> 2 leaves room for 2 or 1 pixels. shift = bitPosition − 3 then places the
				// index at bit 4 or bit 0.
				int pixelCount = Math.Min(bitPosition + 1 >> 2, count);
				byte value = buffer[offset];
				for (int i = 0; i < pixelCount; i++)
				{
					int colorIndex = colorPalette.GetNearestColorIndex(pixels[index++]);
					int shift = bitPosition - 3;
					// Clears the target nibble before OR-ing in the index, so bits already in the
					// buffer byte do not mix in.
					value &= (byte)~(15 << shift);
					value |= (byte)(colorIndex << shift);
					bitPosition -= 4;
				}
				output[offset] = value;
				count -= pixelCount;
				// After the low nibble bitPosition is −1, so the next byte starts again at bit 7.
				if (bitPosition < 0)
				{
					bitPosition = 7;
					offset++;
				}
			}
			bufferOffset = offset;
			bitOffset = bitPosition;
		}
	}

	/// <summary>
	/// Converts each pixel through the conversion table and clamps to 0–255. It writes each value's
	/// difference from the previous pixel's, three bytes per pixel.
	/// </summary>
	private sealed class Delta48Converter : YCbCrTiffConverter
	{
		private byte previousY;
		private byte previousCb;
		private byte previousCr;

		public Delta48Converter(int width, int height, int bitsPerPixel, TiffOptions options, MemoryTracker memoryTracker)
			: base(width, height, 1, bitsPerPixel, options, memoryTracker)
		{
			// remainingSamples starts at width here; ConvertRow resets the predecessors when a
			// call's count equals it.
			remainingSamples = width;
		}

		[DefaultConstructor]
		protected Delta48Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			int[] table = conversionTable;
			byte[] output = buffer;
			int offset = bufferOffset;
			byte lastY = previousY;
			byte lastCb = previousCb;
			byte lastCr = previousCr;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				int y = table[red] + table[green + 256] + table[blue + 512] >> 16;
				int cb = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
				int cr = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
				if (y < 0)
				{
					y = 0;
				}
				else if (y > 255)
				{
					y = 255;
				}
				if (cb < 0)
				{
					cb = 0;
				}
				else if (cb > 255)
				{
					cb = 255;
				}
				if (cr < 0)
				{
					cr = 0;
				}
				else if (cr > 255)
				{
					cr = 255;
				}
				// Differences wrap modulo 256. The first pixel after a reset is written against 0,
				// that is, as its absolute value.
				output[offset++] = (byte)((byte)y - lastY);
				output[offset++] = (byte)((byte)cb - lastCb);
				output[offset++] = (byte)((byte)cr - lastCr);
				lastY = (byte)y;
				lastCb = (byte)cb;
				lastCr = (byte)cr;
			}
			bufferOffset = offset;
			// Once a call consumes all remaining samples, the predecessors reset to zero;
			// otherwise they carry into the next call.
			if (remainingSamples - count == 0L)
			{
				previousY = 0;
				previousCb = 0;
				previousCr = 0;
				return;
			}
			previousY = lastY;
			previousCb = lastCb;
			previousCr = lastCr;
		}
	}

	/// <summary>
	/// Writes differences between consecutive palette indices, left-aligned in 16 bits and high
	/// byte first, restarting from 0 at each row boundary.
	/// </summary>
	private sealed class Delta16PaletteConverter : TiffWriterBase
	{
		private IColorPalette palette;
		private CachedColorPalette quantizer;
		private int previousIndex;

		public Delta16PaletteConverter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 16, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756953));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Delta16PaletteConverter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette colorPalette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			int previous = previousIndex;
			int indexBits = TiffStripReaderBase.CeilLog2(colorPalette.EntriesCount);
			int shift = 16 - indexBits;
			// A local countdown of remainingSamples finds row boundaries inside the call. With
			// samplesPerRow 4 and remaining 8, the pixel that brings it to 4 ends a row, so the
			// next pixel is differenced against 0.
			long remaining = remainingSamples;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				int colorIndex = colorPalette.GetNearestColorIndex(pixel);
				// Subtraction comes before the shift and the mask comes last, so a negative
				// difference wraps in 16 bits. With shift 8, previous 5 and index 2, −3 << 8 =
				// −768 masks to 0xFD00.
				int delta = colorIndex - previous << shift & 0xFFFF;
				output[offset++] = (byte)(delta >> 8);
				output[offset++] = (byte)delta;
				remaining--;
				if (remaining % samplesPerRow == 0L)
				{
					previous = 0;
				}
				else
				{
					previous = colorIndex;
				}
			}
			bufferOffset = offset;
			previousIndex = previous;
		}
	}

	/// <summary>
	/// Writes each palette index left-aligned in a big-endian 16-bit field. With shift 8, index
	/// 0x12 becomes 0x1200, written as 0x12 then 0x00.
	/// </summary>
	private sealed class Palette16IndexConverter : TiffWriterBase
	{
		private IColorPalette palette;
		private CachedColorPalette quantizer;

		public Palette16IndexConverter(TiffOptions options, int width, int height, int samplesPerPixel, IColorPalette palette, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, 16, memoryTracker)
		{
			if (palette == null)
			{
				throw new ArgumentNullException(StringTable.GetString(1522756963));
			}
			this.palette = palette;
			quantizer = new CachedColorPalette(palette);
		}

		[DefaultConstructor]
		protected Palette16IndexConverter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			CachedColorPalette colorPalette = quantizer;
			byte[] output = buffer;
			int offset = bufferOffset;
			int indexBits = TiffStripReaderBase.CeilLog2(colorPalette.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				int colorIndex = colorPalette.GetNearestColorIndex(pixel) << shift & 0xFFFF;
				output[offset++] = (byte)(colorIndex >> 8);
				output[offset++] = (byte)colorIndex;
			}
			bufferOffset = offset;
		}
	}

	/// <summary>
	/// Writes three table-derived, clamped values per pixel using the same table layout as
	/// AlphaBlend48Converter; alpha is ignored.
	/// </summary>
	private sealed class Rgb24Converter : YCbCrTiffConverter
	{
		public Rgb24Converter(int width, int height, int samplesPerPixel, TiffOptions options, MemoryTracker memoryTracker)
			: base(width, height, samplesPerPixel, 24, options, memoryTracker)
		{
		}

		[DefaultConstructor]
		protected Rgb24Converter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			int[] table = conversionTable;
			byte[] output = buffer;
			int offset = bufferOffset;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				int red = (byte)(pixel >> 16);
				int green = (byte)(pixel >> 8);
				int blue = (byte)pixel;
				int first = table[red] + table[green + 256] + table[blue + 512] >> 16;
				int second = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
				int third = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				output[offset++] = (byte)first;
				output[offset++] = (byte)second;
				output[offset++] = (byte)third;
			}
			bufferOffset = offset;
		}
	}

	/// <summary>
	/// Reorders ARGB into R, G, B, A bytes. rowStride is the step between pixels, so bytes beyond
	/// the first four of each step are left as they were.
	/// </summary>
	private sealed class Rgba32ReorderConverter : TiffWriterBase
	{
		private int rowStride;

		public Rgba32ReorderConverter(TiffOptions options, int width, int height, int samplesPerPixel, int rowStride, int bitsPerPixel, MemoryTracker memoryTracker)
			: base(options, width, height, samplesPerPixel, bitsPerPixel, memoryTracker)
		{
			this.rowStride = rowStride;
		}

		[DefaultConstructor]
		protected Rgba32ReorderConverter()
		{
		}

		protected override void ConvertRow(int[] pixels, int index, int count)
		{
			byte[] output = buffer;
			int offset = bufferOffset;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[index++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				output[offset] = red;
				output[offset + 1] = green;
				output[offset + 2] = blue;
				output[offset + 3] = alpha;
				offset += rowStride;
			}
			bufferOffset = offset;
		}
	}
}
