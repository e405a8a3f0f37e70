/*
 * Nested writers that turn runs of packed ARGB ints into output sample bytes. The output forms are
 * direct RGB or RGBA samples, YCbCr-style samples from a lookup table, palette indices at 1, 4, 8
 * or 16 bits, and difference variants that store each value minus the one before it. Every
 * WriteScanline starts at the shared buffer's bufferIndex and stores the advanced index back, so
 * successive calls append. Bit-packing writers also carry bitIndex across calls, and difference
 * writers carry their last value in fields such as oldR, oldY, previousByte or prevValue. Alpha is
 * read from bits 24-31, red from 16-23, green from 8-15 and blue from 0-7.
 */
using System;
using System.Collections.Generic;


using SelneNo;
using SelneNo.ImageOptions;

using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TiffScanlineEncoder : ScanlineEncoderBase
{
	#region Nested Types

	/// <summary>
	/// Converts each pixel into three bytes using YCbCrTable. The table holds 256-entry slices:
	/// offsets 0, 256 and 512 feed the first sample, 1536 to 2048 the second, and 768 to 1280 the
	/// third.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class YCbCrPacker : RgbScanlineWriterBase
	{
		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int[] table = YCbCrTable;
			int index, sample0, sample1, sample2;
			byte[] output = buffer;

			index = bufferIndex;

			for (var i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];
				var red = (byte)(pixel >> 16);
				var green = (byte)(pixel >> 8);
				var blue = (byte)pixel;
				// Addition binds tighter than >>, so the whole sum is shifted right 16 bits, which
				// divides it by 65536 and rounds toward negative infinity.
				sample0 = table[red] + table[green + 256] + table[blue + 512] >> 16;
				sample1 = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
				sample2 = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;
				// The byte cast keeps only the low 8 bits, so without clamping 256 would become 0
				// and -1 would become 255.
				if (sample0 < 0)
				{
					sample0 = 0;
				}
				else if (sample0 > 255)
				{
					sample0 = 255;
				}

				if (sample1 < 0)
				{
					sample1 = 0;
				}
				else if (sample1 > 255)
				{
					sample1 = 255;
				}

				if (sample2 < 0)
				{
					sample2 = 0;
				}
				else if (sample2 > 255)
				{
					sample2 = 255;
				}

				output[index++] = (byte)sample0;
				output[index++] = (byte)sample1;
				output[index++] = (byte)sample2;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Stores each channel as its difference from the previous pixel, modulo 256. For example,
	/// previous red 250 and current red 4 give (byte)(4 - 250) = 10.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class DeltaArgb32Writer : DeltaPixelWriterBase
	{
		public DeltaArgb32Writer(TiffOptions tiffOptions, int width, int height, int planeCount, int sampleCount, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, cache)
		{
			// sampleCount is the byte stride per pixel. With 4 the pixels are packed tightly; with
			// larger values, the bytes after the fourth are left as they were.
			samplesPerPixel = sampleCount;
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int index;
			byte[] output = buffer;
			index = bufferIndex;

			int pixel;
			// The previous pixel comes from the last call, so a row written over several calls
			// continues its differences. Whatever these fields hold at a row start is what the
			// first pixel is differenced against.
			byte previousRed = oldR, previousGreen = oldG, previousBlue = oldB, previousAlpha = oldA;

			for (var i = 0; i < count; i++)
			{
				pixel = pixels[offset++];

				var alpha = (byte)(pixel >> 24);
				var red = (byte)(pixel >> 16);
				var green = (byte)(pixel >> 8);
				var blue = (byte)pixel;
				output[index] = (byte)(red - previousRed);
				output[index + 1] = (byte)(green - previousGreen);
				output[index + 2] = (byte)(blue - previousBlue);
				output[index + 3] = (byte)(alpha - previousAlpha);

				index += samplesPerPixel;

				previousAlpha = alpha;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}

			bufferIndex = index;
			oldR = previousRed;
			oldG = previousGreen;
			oldB = previousBlue;
			oldA = previousAlpha;
			bnxq(count);
		}
	}

	/// <summary>
	/// Drops alpha after scaling each colour by alpha / 255 in floating point, truncating the
	/// result. For example, red 200 with alpha 128 gives 200 * 0.50196 = 100.39, which is written
	/// as 100.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class PremultipliedRgbWriter : PaletteScanlineWriterBase
	{
		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int index = bufferIndex;

			for (var i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];
				var alpha = (pixel >> 24 & 0xFF) / 255f;
				var red = (byte)((pixel >> 16 & 0xFF) * alpha);
				var green = (byte)((pixel >> 8 & 0xFF) * alpha);
				var blue = (byte)((pixel & 0xFF) * alpha);
				output[index++] = red;
				output[index++] = green;
				output[index++] = blue;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Writes three difference bytes per pixel for red, green and blue, ignoring alpha. The last
	/// pixel is carried in oldR, oldG and oldB.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class DeltaRgb24Writer : DeltaPixelWriterBase
	{
		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int index = bufferIndex;
			// The subtraction is done in int and the byte cast keeps its low 8 bits, which gives
			// the same result as wrapping byte arithmetic.
			int previousRed = oldR, previousGreen = oldG, previousBlue = oldB;

			for (var i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];
				var red = pixel >> 16 & 0xFF;
				var green = pixel >> 8 & 0xFF;
				var blue = pixel & 0xFF;
				output[index] = (byte)(red - previousRed);
				output[index + 1] = (byte)(green - previousGreen);
				output[index + 2] = (byte)(blue - previousBlue);
				index += 3;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}

			bufferIndex = index;
			oldR = (byte)previousRed;
			oldG = (byte)previousGreen;
			oldB = (byte)previousBlue;
			bnxq(count);
		}
	}

	/// <summary>
	/// Packs one bit per pixel, most significant bit first. The bit is set when the palette index
	/// is exactly 1 and cleared for any other index.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class LzwPaletteWriter : PaletteScanlineWriterBase
	{
		public LzwPaletteWriter(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 1, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374626));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override unsafe void WriteScanline(int[] pixels, int offset, int count)
		{
			// The packing runs inside EncodeCodes, which ColorConversion.acte invokes. outputIndex
			// and bitIndex are read back afterwards so the next call resumes at the same bit.
			var state = new LzwCodeState();
			state.remaining = count;
			state.sourceIndex = offset;
			ColorIndexer indexer = paletteHash;
			state.lookup = indexer.baud;
			state.output = buffer;
			state.outputIndex = bufferIndex;
			state.bitIndex = bitIndex;
			// A fresh cache for each call stores the lookup result for each distinct ARGB value,
			// so repeated colours skip the palette search.
			state.cache = new Dictionary<int, int>();

			ColorConversion.acte(pixels, null, new ColorConversion.LzwCodeCallback(state.EncodeCodes));

			bufferIndex = state.outputIndex;
			bitIndex = state.bitIndex;
		}

		internal sealed class LzwCodeState
		{
			internal int bitIndex;
			internal int remaining;
			internal byte[] output;
			internal int outputIndex;
			internal int sourceIndex;
			internal Dictionary<int, int> cache;
			internal int colorIndex;
			internal Func<int, int> lookup;

			internal unsafe void EncodeCodes(int* source, int* unused)
			{
				while (remaining > 0)
				{
					// Takes at most the bits left in the current byte. With bitIndex 7 and 3
					// pixels remaining, 3 bits are written and bitIndex ends at 4.
					var pixelCount = Math.Min(bitIndex + 1, remaining);
					// Starts from the byte already in the buffer so that bits written by an
					// earlier call are kept.
					var current = output[outputIndex];

					for (var i = 0; i < pixelCount; i++)
					{
						var value = source[sourceIndex++];

						if (!cache.TryGetValue(value, out colorIndex))
						{
							colorIndex = lookup(value);
							cache.Add(value, colorIndex);
						}

						var mask = (byte)(1 << bitIndex);

						if (colorIndex == 1)
						{
							current |= mask;
						}
						else
						{
							current &= (byte)~mask;
						}

						bitIndex--;
					}

					output[outputIndex] = current;
					remaining -= pixelCount;

					// Once bit 0 has been written, moves to the next byte and restarts at bit 7.
					if (bitIndex < 0)
					{
						bitIndex = 7;
						outputIndex++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Packs two 4-bit palette indices per byte, high nibble first. bit is 7 for the high nibble
	/// and 3 for the low one.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette4BitWriter : PaletteScanlineWriterBase
	{
		public Palette4BitWriter(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 4, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374639));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int bit, index;
			byte current;
			int pixelCount, shift;

			ColorIndexer indexer = paletteHash;
			byte[] output = buffer;

			index = bufferIndex;
			bit = bitIndex;

			while (count > 0)
			{
				// (bit + 1) >> 2 counts the nibbles left in the byte: 2 at bit 7 and 1 at bit 3.
				pixelCount = Math.Min((bit + 1) >> 2, count);
				current = buffer[index];

				for (var i = 0; i < pixelCount; i++)
				{
					var colorIndex = indexer.GetNearestColorIndex(pixels[offset++]);
					shift = bit - 3;
					// Clears the target nibble before OR-ing in the index. For index 5 at bit 7
					// the shift is 4, so the high nibble becomes 5 and the low nibble is kept.
					current &= (byte)~(0xF << shift);
					current |= (byte)(colorIndex << shift);
					bit -= 4;
				}

				output[index] = current;
				count -= pixelCount;

				// After the low nibble bit drops to -1, so the writer moves to a fresh byte at bit
				// 7.
				if (bit < 0)
				{
					bit = 7;
					index++;
				}
			}

			bufferIndex = index;
			bitIndex = bit;
		}
	}

	/// <summary>
	/// Writes four bytes per pixel: the nearest palette index left-aligned in 16 bits (high byte
	/// first), then the pixel's alpha, then 0xFF.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class PackedPalette16Writer : PaletteScanlineWriterBase
	{
		public PackedPalette16Writer(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 32, cache)
		{
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int index;
			byte[] output;
			int i;
			ColorIndexer indexer = paletteHash;
			output = buffer;
			index = bufferIndex;
			int pixel, value;
			var bitCount = PaletteBitUtil.bnyl(indexer.EntriesCount);
			// shift left-aligns the index. If bnyl returns 4, the shift is 12 and index 3 becomes
			// 0x3000.
			var shift = 16 - bitCount;
			for (i = 0; i < count; i++)
			{
				pixel = pixels[offset++];
				// Alpha is forced to 0xFF for the lookup so the match depends on colour alone; the
				// real alpha is written separately.
				var colorIndex = indexer.GetNearestColorIndex(unchecked((int)0xFF000000) | pixel);
				value = (colorIndex << shift) & 0xFFFF;
				var alpha = pixel >> 24;
				output[index++] = (byte)(value >> 8);
				output[index++] = (byte)value;
				output[index++] = (byte)alpha;
				output[index++] = 0xFF;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Uses the same table conversion and clamping as YCbCrPacker, but stores each sample as its
	/// difference from the previous pixel's sample.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class YCbCrSubsampledWriter : RgbScanlineWriterBase
	{
		public YCbCrSubsampledWriter(int rowLength, int width, int height, TiffOptions tiffOptions, MemoryCache cache)
			: base(rowLength, width, 1, height, tiffOptions, cache)
		{
			rowLeft = rowLength;
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int[] table = YCbCrTable;
			int index, sample0, sample1, sample2;
			byte[] output = buffer;

			index = bufferIndex;
			byte previous0 = oldY, previous1 = oldCb, previous2 = oldCr;

			for (var i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];
				var red = (byte)(pixel >> 16);
				var green = (byte)(pixel >> 8);
				var blue = (byte)pixel;
				sample0 = table[red] + table[green + 256] + table[blue + 512] >> 16;
				sample1 = table[red + 1536] + table[green + 1792] + table[blue + 2048] >> 16;
				sample2 = table[red + 768] + table[green + 1024] + table[blue + 1280] >> 16;

				if (sample0 < 0)
				{
					sample0 = 0;
				}
				else if (sample0 > 255)
				{
					sample0 = 255;
				}

				if (sample1 < 0)
				{
					sample1 = 0;
				}
				else if (sample1 > 255)
				{
					sample1 = 255;
				}

				if (sample2 < 0)
				{
					sample2 = 0;
				}
				else if (sample2 > 255)
				{
					sample2 = 255;
				}

				// The subtraction runs in int and the outer cast wraps it, so 10 - 20 = -10 is
				// written as 246.
				output[index++] = (byte)((byte)sample0 - previous0);
				output[index++] = (byte)((byte)sample1 - previous1);
				output[index++] = (byte)((byte)sample2 - previous2);
				previous0 = (byte)sample0;
				previous1 = (byte)sample1;
				previous2 = (byte)sample2;
			}

			bufferIndex = index;
			// When count equals rowLeft the call ended the row, so the carried samples reset to 0
			// and the next row differences from zero. Otherwise they carry into the next call.
			if (rowLeft - count == 0L)
			{
				oldY = 0;
				oldCb = 0;
				oldCr = 0;
			}
			else
			{
				oldY = previous0;
				oldCb = previous1;
				oldCr = previous2;
			}
		}
	}

	/// <summary>
	/// Writes one byte per pixel: the 8-bit palette index minus the previous index, modulo 256.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class PaletteDeltaWriter : PaletteScanlineWriterBase
	{
		public PaletteDeltaWriter(TiffOptions tiffOptions, int width, int height, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, 1, 8, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374593));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int index;
			byte previous;
			int i;
			byte current;
			ColorIndexer indexer = paletteHash;
			byte[] output = buffer;

			index = bufferIndex;
			previous = previousByte;

			for (i = 0; i < count; i++)
			{
				// The byte cast keeps only the low 8 bits of the palette index.
				current = (byte)indexer.GetNearestColorIndex(pixels[offset++]);
				output[index++] = (byte)(current - previous);
				previous = current;
			}

			bufferIndex = index;

			// Same row-end rule as the YCbCr difference writer: previousByte resets to 0 only when
			// this call covered all of rowLeft.
			if (rowLeft - count == 0L)
			{
				previousByte = 0;
			}
			else
			{
				previousByte = previous;
			}
		}
	}

	/// <summary>
	/// Blends each pixel over the background colour from options.cwfc and converts it with the
	/// YCbCr table. It then writes six bytes per pixel, each 8-bit sample followed by a zero byte.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class AlphaBlendRgb48Writer : RgbScanlineWriterBase
	{
		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int[] table = YCbCrTable;
			int index;
			byte[] output = buffer;

			index = bufferIndex;
			int alpha, red, green, blue, sample0, sample1, sample2, pixel, i;
			var background = options.cwfc();
			int backgroundRed = background.R, backgroundGreen = background.G, backgroundBlue = background.B;

			for (i = 0; i < count; i++)
			{
				pixel = pixels[offset++];
				alpha = (pixel >> 24) & 0xff;
				red = (pixel >> 16) & 0xff;
				green = (pixel >> 8) & 0xff;
				blue = pixel & 0xff;

				// Integer blend that truncates. For red 200, alpha 128 and background red 255:
				// (25600 + 32385) / 255 = 227. Alpha 255 keeps the pixel and alpha 0 gives the
				// background.
				red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
				green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
				blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;

				sample0 = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				sample1 = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				sample2 = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;

				if (sample0 < 0)
				{
					sample0 = 0;
				}
				else if (sample0 > 255)
				{
					sample0 = 255;
				}

				if (sample1 < 0)
				{
					sample1 = 0;
				}
				else if (sample1 > 255)
				{
					sample1 = 255;
				}

				if (sample2 < 0)
				{
					sample2 = 0;
				}
				else if (sample2 > 255)
				{
					sample2 = 255;
				}

				output[index] = (byte)sample0;
				output[index + 1] = 0;
				output[index + 2] = (byte)sample1;
				output[index + 3] = 0;
				output[index + 4] = (byte)sample2;
				output[index + 5] = 0;
				index += 6;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Writes the difference of successive palette indices, left-aligned in 16 bits with the high
	/// byte first. The carried index resets at each row boundary.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette16DeltaWriter : PaletteScanlineWriterBase
	{
		public Palette16DeltaWriter(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 16, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374549));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int index, previous;
			long remaining;
			int i;
			ColorIndexer indexer = paletteHash;
			byte[] output = buffer;
			index = bufferIndex;
			previous = prevValue;
			int colorIndex, value;
			var bitCount = PaletteBitUtil.bnyl(indexer.EntriesCount);
			var shift = 16 - bitCount;
			// remaining counts down from rowLeft, one per pixel. Reaching a multiple of width
			// marks a row end, so the next pixel differences against 0. For example, with width 4
			// and rowLeft 8, this happens after the 4th and 8th pixels.
			remaining = rowLeft;
			for (i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];
				colorIndex = indexer.GetNearestColorIndex(pixel);
				// The difference is taken before the shift and & 0xFFFF keeps 16 bits, so negative
				// differences wrap: -1 with shift 12 gives 0xF000.
				value = (colorIndex - previous) << shift & 0xFFFF;
				output[index++] = (byte)(value >> 8);
				output[index++] = (byte)value;
				remaining--;
				if (remaining % width == 0L)
				{
					previous = 0;
				}
				else
				{
					previous = colorIndex;
				}
			}

			bufferIndex = index;
			prevValue = previous;
		}
	}

	/// <summary>
	/// Writes the nearest palette index left-aligned in 16 bits, high byte first, with no
	/// differencing.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette16Writer : PaletteScanlineWriterBase
	{
		public Palette16Writer(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 16, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374531));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int index, i;
			ColorIndexer indexer = paletteHash;
			byte[] output = buffer;
			index = bufferIndex;
			int value;
			var bitCount = PaletteBitUtil.bnyl(indexer.EntriesCount);
			var shift = 16 - bitCount;
			for (i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];
				var colorIndex = indexer.GetNearestColorIndex(pixel);
				value = (colorIndex << shift) & 0xFFFF;
				output[index++] = (byte)(value >> 8);
				output[index++] = (byte)value;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Copies R, G, B and A bytes unchanged, stepping samplesPerPixel bytes per pixel.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Argb32Writer : PaletteScanlineWriterBase
	{
		public Argb32Writer(TiffOptions tiffOptions, int width, int height, int planeCount, int sampleCount, int bitsPerPixel, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, bitsPerPixel, cache)
		{
			samplesPerPixel = sampleCount;
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int index = bufferIndex;
			int i;

			for (i = 0; i < count; i++)
			{
				var pixel = pixels[offset++];

				var alpha = (byte)(pixel >> 24);
				var red = (byte)(pixel >> 16);
				var green = (byte)(pixel >> 8);
				var blue = (byte)pixel;

				output[index] = red;
				output[index + 1] = green;
				output[index + 2] = blue;
				output[index + 3] = alpha;

				index += samplesPerPixel;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Writes the raw palette index as 16 bits, high byte first, with no alignment shift. For
	/// example, index 300 becomes 0x01, 0x2C.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette16ShortWriter : PaletteScanlineWriterBase
	{
		public Palette16ShortWriter(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 16, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374544));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			int index, i;
			byte[] output;
			int colorIndex;
			ColorIndexer indexer = paletteHash;
			output = buffer;
			index = bufferIndex;

			for (i = 0; i < count; i++)
			{
				colorIndex = indexer.GetNearestColorIndex(pixels[offset++]);
				output[index++] = (byte)(colorIndex >> 8);
				output[index++] = (byte)colorIndex;
			}

			bufferIndex = index;
		}
	}

	/// <summary>
	/// Writes one byte per pixel: the low 8 bits of the nearest palette index.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette8Writer : PaletteScanlineWriterBase
	{
		public Palette8Writer(TiffOptions tiffOptions, int width, int height, int planeCount, IColorPalette colorPalette, MemoryCache cache) 
			: base(tiffOptions, width, height, planeCount, 8, cache)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.abpd(-1713374652));
			}

			palette = colorPalette;
			paletteHash = new ColorIndexer(colorPalette);
		}

		protected override void WriteScanline(int[] pixels, int offset, int count)
		{
			ColorIndexer indexer = paletteHash;
			byte[] output = buffer;
			int index = bufferIndex;

			for (var i = 0; i < count; i++)
			{
				var colorIndex = (byte)indexer.GetNearestColorIndex(pixels[offset++]);
				output[index++] = colorIndex;
			}

			bufferIndex = index;
		}
	}

	#endregion
}
