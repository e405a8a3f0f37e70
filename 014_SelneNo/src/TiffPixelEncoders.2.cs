/*
 * Converts rows of packed 32-bit pixels into TIFF sample bytes. Each private nested class targets
 * one sample layout: palette indices of 1, 4, 8 or 16 bits, 8-bit RGB or RGBA, 16-bit-wide RGB or
 * RGBA, or YCbCr, some with horizontal differencing. Input pixels hold alpha in bits 24–31, red in
 * 16–23, green in 8–15 and blue in 0–7. Every class overrides both EncodeRow (an int array) and
 * EncodeRowFromSource (a PixelSource) with the same logic, writing into the shared buffer from
 * bufferIndex and storing the advanced index back. State that must survive between calls
 * (bitIndex, previous samples, rowLeft) lives in inherited fields, so successive calls for one
 * image must reach the same encoder instance in pixel order.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System;
using SelneNo.FileFormats.Tiff.Utils;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff.Filters;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TiffPixelEncoders : TiffRowEncoderBase
{
	/// <summary>
	/// Packs one palette index per 4-bit nibble, filling the high nibble of each byte before the
	/// low one.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class PaletteNibbleEncoder : PixelRowEncoder
	{
		/// <summary>
		/// The base receives 4 bits per sample. A null palette throws before anything is built. The
		/// PaletteIndexMap is built once here and reused for every row.
		/// </summary>
		public PaletteNibbleEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 4, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478254042));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		/// <summary>
		/// Continues from the saved bufferIndex and bitIndex, so a nibble pair can be split across
		/// two calls and still land in one byte.
		/// </summary>
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			int bit = bitIndex;
			while (count > 0)
			{
				// Counts how many nibbles still fit in the current byte. With bit at 7, (7+1)>>2
				// gives 2. With bit at 3, (3+1)>>2 gives 1. The loop only makes progress when bit
				// enters at 7 or 3.
				int nibbles = Math.Min((bit + 1) >> 2, count);
				// The byte is read back, not zeroed, so a nibble written by an earlier call stays
				// intact.
				byte value = output[position];
				for (int i = 0; i < nibbles; i++)
				{
					int index = indexMap.GetNearestColorIndex(pixels[offset++]);
					// shift is 4 when bit is 7 (high nibble) and 0 when bit is 3 (low nibble). The
					// nibble is cleared first and then the index is ORed in.
					int shift = bit - 3;
					value = (byte)(value & ~(15 << shift));
					value = (byte)(value | (index << shift));
					bit -= 4;
				}
				output[position] = value;
				count -= nibbles;
				// After a low nibble, bit reaches -1, so the next byte is started at bit 7.
				// Example: entering at bit 3 with count 3 writes one low nibble, moves to the next
				// byte, then writes two nibbles there.
				if (bit < 0)
				{
					bit = 7;
					position++;
				}
			}
			// Both position and bit are saved so the next call resumes mid-byte if the row ended
			// on a high nibble.
			bufferIndex = position;
			bitIndex = bit;
		}

		/// <summary>
		/// Same packing as EncodeRow, reading pixels through the PixelSource indexer.
		/// </summary>
		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			int bit = bitIndex;
			while (count > 0)
			{
				int nibbles = Math.Min((bit + 1) >> 2, count);
				byte value = output[position];
				for (int i = 0; i < nibbles; i++)
				{
					int index = indexMap.GetNearestColorIndex(source[offset++]);
					int shift = bit - 3;
					value = (byte)(value & ~(15 << shift));
					value = (byte)(value | (index << shift));
					bit -= 4;
				}
				output[position] = value;
				count -= nibbles;
				if (bit < 0)
				{
					bit = 7;
					position++;
				}
			}
			bufferIndex = position;
			bitIndex = bit;
		}
	}

	/// <summary>
	/// Writes one byte per pixel holding the difference between this palette index and the previous
	/// one, modulo 256.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class PaletteDeltaEncoder : PixelRowEncoder
	{
		/// <summary>
		/// The base is given 1 channel and 8 bits whatever the caller's layout. A null palette
		/// throws.
		/// </summary>
		public PaletteDeltaEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, 1, 8, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478254068));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			// previousByte carries the last index across calls within a row. It is 0 at the start
			// of a row.
			byte previous = previousByte;
			for (int i = 0; i < count; i++)
			{
				byte current = (byte)indexMap.GetNearestColorIndex(pixels[offset++]);
				// The subtraction wraps in a byte. Indices 10, 12, 9 produce 10, 2, 253, because 9
				// − 12 = −3 becomes 253.
				output[position++] = (byte)(current - previous);
				previous = current;
			}
			bufferIndex = position;
			// rowLeft is only read here. When this call's count uses up what is left of the row,
			// the carried value resets to 0 so the next row is differenced against zero.
			if (rowLeft - count == 0)
			{
				previousByte = 0;
			}
			else
			{
				previousByte = previous;
			}
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			byte previous = previousByte;
			for (int i = 0; i < count; i++)
			{
				byte current = (byte)indexMap.GetNearestColorIndex(source[offset++]);
				output[position++] = (byte)(current - previous);
				previous = current;
			}
			bufferIndex = position;
			if (rowLeft - count == 0)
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
	/// Writes four bytes per pixel. The first two hold the palette index left-aligned in 16 bits,
	/// then the alpha byte, then a constant 255.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette32Encoder : PixelRowEncoder
	{
		/// <summary>
		/// Unlike the other palette encoders, palette is not assigned here and there is no null
		/// check before the map is built.
		/// </summary>
		public Palette32Encoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 32, context)
		{
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			// indexBits comes from andk applied to the palette entry count. The index is then
			// shifted left so its bits start at the top of a 16-bit value. If andk returned 8,
			// shift would be 8 and index 5 would become 0x0500.
			int indexBits = andk(indexMap.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				// Alpha is forced to 255 for the lookup, so the chosen index depends only on the
				// colour channels and never on transparency.
				int index = indexMap.GetNearestColorIndex(unchecked((int)0xFF000000) | pixel);
				int value = (index << shift) & 0xFFFF;
				// The arithmetic shift keeps sign bits, but only the low 8 bits survive the byte
				// cast below, which is the alpha byte.
				int alpha = pixel >> 24;
				output[position++] = (byte)(value >> 8);
				output[position++] = (byte)value;
				output[position++] = (byte)alpha;
				output[position++] = byte.MaxValue;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			// Same shift computation as EncodeRow, repeated per call.
			int indexBits = andk(indexMap.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int index = indexMap.GetNearestColorIndex(unchecked((int)0xFF000000) | pixel);
				int value = (index << shift) & 0xFFFF;
				int alpha = pixel >> 24;
				output[position++] = (byte)(value >> 8);
				output[position++] = (byte)value;
				output[position++] = (byte)alpha;
				output[position++] = byte.MaxValue;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Writes RGB as three 16-bit-wide samples, each a one-byte difference from the same channel of
	/// the previous pixel followed by a zero byte, 6 bytes per pixel.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Rgb48DeltaEncoder : PixelRowEncoder
	{
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			int previousRed = prevR;
			int previousGreen = prevG;
			int previousBlue = prevB;
			// remaining counts down from rowLeft once per pixel. Testing it modulo width finds row
			// ends even when one call spans several rows.
			long remaining = rowLeft;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				// Red, green and blue differences occupy offsets 0, 2 and 4, and the odd offsets
				// are set to 0.
				output[position] = (byte)(red - previousRed);
				output[position + 1] = 0;
				output[position + 2] = (byte)(green - previousGreen);
				output[position + 3] = 0;
				output[position + 4] = (byte)(blue - previousBlue);
				output[position + 5] = 0;
				position += 6;
				remaining--;
				// When the countdown hits a multiple of width, the pixel just written ended a row,
				// so the next pixel is differenced against 0. Example: width 4 and rowLeft 6 reset
				// after the 2nd pixel.
				if (remaining % width == 0)
				{
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousRed = red;
					previousGreen = green;
					previousBlue = blue;
				}
			}
			bufferIndex = position;
			// The carried channels are saved for the next call. rowLeft itself is not decremented
			// here.
			prevR = (byte)previousRed;
			prevG = (byte)previousGreen;
			prevB = (byte)previousBlue;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			int previousRed = prevR;
			int previousGreen = prevG;
			int previousBlue = prevB;
			long remaining = rowLeft;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				output[position] = (byte)(red - previousRed);
				output[position + 1] = 0;
				output[position + 2] = (byte)(green - previousGreen);
				output[position + 3] = 0;
				output[position + 4] = (byte)(blue - previousBlue);
				output[position + 5] = 0;
				position += 6;
				remaining--;
				if (remaining % width == 0)
				{
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousRed = red;
					previousGreen = green;
					previousBlue = blue;
				}
			}
			bufferIndex = position;
			prevR = (byte)previousRed;
			prevG = (byte)previousGreen;
			prevB = (byte)previousBlue;
		}
	}

	/// <summary>
	/// Writes RGBA as four 16-bit-wide samples, each the 8-bit value followed by a zero byte,
	/// optionally premultiplying colour by alpha.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class RgbaPremultipliedEncoder : PixelRowEncoder
	{
		public RgbaPremultipliedEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, int sampleCount, int bitsPerSample, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, bitsPerSample, context)
		{
			samplesPerPixel = sampleCount;
			// Premultiplication is on only when the options ask for associated alpha. Otherwise
			// colour is stored as given.
			premultiplyAlpha = options.AlphaStorage == TiffAlphaStorage.Associated;
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			// The step is two bytes per sample. With samplesPerPixel 4 it matches the 8 bytes
			// written. A larger count leaves the extra bytes of each pixel as they were.
			int pixelSize = samplesPerPixel * 2;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int alpha = (pixel >> 24) & 0xFF;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				if (premultiplyAlpha)
				{
					// Integer division truncates. Red 200 with alpha 128 gives 25600 / 255 = 100.
					// Alpha 0 gives 0 for every channel and alpha 255 leaves them unchanged.
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				output[position] = (byte)red;
				output[position + 1] = 0;
				output[position + 2] = (byte)green;
				output[position + 3] = 0;
				output[position + 4] = (byte)blue;
				output[position + 5] = 0;
				output[position + 6] = (byte)alpha;
				output[position + 7] = 0;
				position += pixelSize;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			int pixelSize = samplesPerPixel * 2;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int alpha = (pixel >> 24) & 0xFF;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				if (premultiplyAlpha)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				output[position] = (byte)red;
				output[position + 1] = 0;
				output[position + 2] = (byte)green;
				output[position + 3] = 0;
				output[position + 4] = (byte)blue;
				output[position + 5] = 0;
				output[position + 6] = (byte)alpha;
				output[position + 7] = 0;
				position += pixelSize;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Like the premultiplying RGBA encoder, but each of the four samples is stored as a byte
	/// difference from the previous pixel, followed by a zero byte.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class RgbaDeltaEncoder : PixelRowEncoder
	{
		/// <summary>
		/// Note that bitsPerSample comes before sampleCount here, the reverse of the premultiplying
		/// encoder's constructor.
		/// </summary>
		public RgbaDeltaEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, int bitsPerSample, int sampleCount, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, bitsPerSample, context)
		{
			samplesPerPixel = sampleCount;
			premultiplyAlpha = options.AlphaStorage == TiffAlphaStorage.Associated;
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			int pixelSize = samplesPerPixel * 2;
			// The previous values are bytes, so all four carried channels wrap with the
			// subtraction below.
			byte previousRed = prevR;
			byte previousGreen = prevG;
			byte previousBlue = prevB;
			byte previousAlpha = prevA;
			long remaining = rowLeft;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int alpha = (pixel >> 24) & 0xFF;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				// Differencing runs on the premultiplied values, and those same values are carried
				// as "previous". A decoder must undo the difference before the premultiplication.
				if (premultiplyAlpha)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				output[position] = (byte)(red - previousRed);
				output[position + 1] = 0;
				output[position + 2] = (byte)(green - previousGreen);
				output[position + 3] = 0;
				output[position + 4] = (byte)(blue - previousBlue);
				output[position + 5] = 0;
				output[position + 6] = (byte)(alpha - previousAlpha);
				output[position + 7] = 0;
				position += pixelSize;
				remaining--;
				// Same row-end rule as the 48-bit RGB encoder: a remaining count divisible by
				// width means the next pixel starts a row and is differenced against 0, including
				// alpha.
				if (remaining % width == 0)
				{
					previousAlpha = 0;
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousAlpha = (byte)alpha;
					previousRed = (byte)red;
					previousGreen = (byte)green;
					previousBlue = (byte)blue;
				}
			}
			bufferIndex = position;
			prevR = previousRed;
			prevG = previousGreen;
			prevB = previousBlue;
			prevA = previousAlpha;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			int pixelSize = samplesPerPixel * 2;
			byte previousRed = prevR;
			byte previousGreen = prevG;
			byte previousBlue = prevB;
			byte previousAlpha = prevA;
			long remaining = rowLeft;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int alpha = (pixel >> 24) & 0xFF;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				if (premultiplyAlpha)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				output[position] = (byte)(red - previousRed);
				output[position + 1] = 0;
				output[position + 2] = (byte)(green - previousGreen);
				output[position + 3] = 0;
				output[position + 4] = (byte)(blue - previousBlue);
				output[position + 5] = 0;
				output[position + 6] = (byte)(alpha - previousAlpha);
				output[position + 7] = 0;
				position += pixelSize;
				remaining--;
				if (remaining % width == 0)
				{
					previousAlpha = 0;
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousAlpha = (byte)alpha;
					previousRed = (byte)red;
					previousGreen = (byte)green;
					previousBlue = (byte)blue;
				}
			}
			bufferIndex = position;
			prevR = previousRed;
			prevG = previousGreen;
			prevB = previousBlue;
			prevA = previousAlpha;
		}
	}

	/// <summary>
	/// Writes each palette index left-aligned in a 16-bit big-end-first pair of bytes.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette16Encoder : PixelRowEncoder
	{
		/// <summary>
		/// A null palette throws. The base receives 16 bits per sample.
		/// </summary>
		public Palette16Encoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 16, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478253998));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			int indexBits = andk(indexMap.EntriesCount);
			// shift = 16 − indexBits, as in the 32-bit palette encoder. The & 0xFFFF keeps only
			// the two bytes that are written.
			int shift = 16 - indexBits;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				// Here the full pixel, alpha included, is passed to the lookup, unlike the 32-bit
				// palette encoder which forces it opaque.
				int index = indexMap.GetNearestColorIndex(pixel);
				int value = (index << shift) & 0xFFFF;
				output[position++] = (byte)(value >> 8);
				output[position++] = (byte)value;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			int indexBits = andk(indexMap.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int index = indexMap.GetNearestColorIndex(pixel);
				int value = (index << shift) & 0xFFFF;
				output[position++] = (byte)(value >> 8);
				output[position++] = (byte)value;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Reorders packed ARGB into R, G, B, A bytes, one byte per sample.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Argb32Encoder : PixelRowEncoder
	{
		/// <summary>
		/// sampleCount sets the byte stride per pixel, so it is expected to be at least 4 for the
		/// four bytes written.
		/// </summary>
		public Argb32Encoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, int sampleCount, int bitsPerSample, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, bitsPerSample, context)
		{
			samplesPerPixel = sampleCount;
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// Output order is red, green, blue, alpha, not the ARGB order of the input int.
				output[position] = red;
				output[position + 1] = green;
				output[position + 2] = blue;
				output[position + 3] = alpha;
				// Advancing by samplesPerPixel rather than 4 lets extra samples per pixel be
				// reserved without being written.
				position += samplesPerPixel;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				output[position] = red;
				output[position + 1] = green;
				output[position + 2] = blue;
				output[position + 3] = alpha;
				position += samplesPerPixel;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Byte-wise horizontal differencing of R, G, B, A with one byte per sample.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Rgba32DeltaEncoder : DeltaEncoderBase
	{
		public Rgba32DeltaEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, int sampleCount, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, context)
		{
			samplesPerPixel = sampleCount;
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			// The previous channels come from the oldR..oldA fields, so differencing continues
			// across calls.
			byte previousRed = oldR;
			byte previousGreen = oldG;
			byte previousBlue = oldB;
			byte previousAlpha = oldA;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// Each sample wraps in a byte. Red 5 after red 250 gives (5 − 250) mod 256 = 11.
				output[position] = (byte)(red - previousRed);
				output[position + 1] = (byte)(green - previousGreen);
				output[position + 2] = (byte)(blue - previousBlue);
				output[position + 3] = (byte)(alpha - previousAlpha);
				position += samplesPerPixel;
				// This loop has no row-end reset. The carry simply continues to the next pixel
				// and, through the fields, to the next call.
				previousAlpha = alpha;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			bufferIndex = position;
			oldR = previousRed;
			oldG = previousGreen;
			oldB = previousBlue;
			oldA = previousAlpha;
			// andy is called with this call's pixel count after the carried state has been saved.
			andy(count);
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			byte previousRed = oldR;
			byte previousGreen = oldG;
			byte previousBlue = oldB;
			byte previousAlpha = oldA;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				output[position] = (byte)(red - previousRed);
				output[position + 1] = (byte)(green - previousGreen);
				output[position + 2] = (byte)(blue - previousBlue);
				output[position + 3] = (byte)(alpha - previousAlpha);
				position += samplesPerPixel;
				previousAlpha = alpha;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			bufferIndex = position;
			oldR = previousRed;
			oldG = previousGreen;
			oldB = previousBlue;
			oldA = previousAlpha;
			andy(count);
		}
	}

	/// <summary>
	/// Writes the difference between successive palette indices, left-aligned in 16 bits, high byte
	/// first.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette16DeltaEncoder : PixelRowEncoder
	{
		/// <summary>
		/// A null palette throws. The base receives 16 bits per sample.
		/// </summary>
		public Palette16DeltaEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 16, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478254024));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			int previous = prevValue;
			int indexBits = andk(indexMap.EntriesCount);
			int shift = 16 - indexBits;
			long remaining = rowLeft;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int index = indexMap.GetNearestColorIndex(pixel);
				// A negative difference wraps in 16 bits. With shift 8, index 3 after 5 gives −2
				// << 8 = −512, and & 0xFFFF makes 0xFE00, written as 0xFE, 0x00.
				int value = ((index - previous) << shift) & 0xFFFF;
				output[position++] = (byte)(value >> 8);
				output[position++] = (byte)value;
				remaining--;
				// When the pixel just written ends a row, the next pixel is differenced against
				// index 0. Otherwise it is differenced against this index.
				previous = ((remaining % width == 0) ? 0 : index);
			}
			bufferIndex = position;
			prevValue = previous;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			int previous = prevValue;
			int indexBits = andk(indexMap.EntriesCount);
			int shift = 16 - indexBits;
			long remaining = rowLeft;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int index = indexMap.GetNearestColorIndex(pixel);
				int value = ((index - previous) << shift) & 0xFFFF;
				output[position++] = (byte)(value >> 8);
				output[position++] = (byte)value;
				remaining--;
				previous = ((remaining % width == 0) ? 0 : index);
			}
			bufferIndex = position;
			prevValue = previous;
		}
	}

	/// <summary>
	/// Writes three bytes per pixel: R, G and B each scaled by alpha/255 in floating point. Alpha
	/// itself is dropped.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class RgbPremultipliedEncoder : PixelRowEncoder
	{
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				// alpha becomes a factor from 0.0 to 1.0. Any fraction left after multiplying is
				// truncated by the byte cast.
				float alpha = (float)((pixel >> 24) & 0xFF) / 255f;
				byte red = (byte)((float)((pixel >> 16) & 0xFF) * alpha);
				byte green = (byte)((float)((pixel >> 8) & 0xFF) * alpha);
				byte blue = (byte)((float)(pixel & 0xFF) * alpha);
				output[position++] = red;
				output[position++] = green;
				output[position++] = blue;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				float alpha = (float)((pixel >> 24) & 0xFF) / 255f;
				byte red = (byte)((float)((pixel >> 16) & 0xFF) * alpha);
				byte green = (byte)((float)((pixel >> 8) & 0xFF) * alpha);
				byte blue = (byte)((float)(pixel & 0xFF) * alpha);
				output[position++] = red;
				output[position++] = green;
				output[position++] = blue;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Byte-wise horizontal differencing of R, G and B, three bytes per pixel, with no alpha.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Rgb24DeltaEncoder : DeltaEncoderBase
	{
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			byte previousRed = oldR;
			byte previousGreen = oldG;
			byte previousBlue = oldB;
			// The carry is not reset inside the loop. It continues across pixels and, through
			// oldR..oldB, across calls.
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				output[position] = (byte)(red - previousRed);
				output[position + 1] = (byte)(green - previousGreen);
				output[position + 2] = (byte)(blue - previousBlue);
				position += 3;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			bufferIndex = position;
			oldR = previousRed;
			oldG = previousGreen;
			oldB = previousBlue;
			// andy is called with this call's pixel count after the carried state has been saved.
			andy(count);
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			byte previousRed = oldR;
			byte previousGreen = oldG;
			byte previousBlue = oldB;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				output[position] = (byte)(red - previousRed);
				output[position + 1] = (byte)(green - previousGreen);
				output[position + 2] = (byte)(blue - previousBlue);
				position += 3;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			bufferIndex = position;
			oldR = previousRed;
			oldG = previousGreen;
			oldB = previousBlue;
			andy(count);
		}
	}

	/// <summary>
	/// Writes one byte per pixel holding the nearest palette index.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Palette8Encoder : PixelRowEncoder
	{
		public Palette8Encoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 8, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478254055));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				// The cast keeps the low 8 bits of the index, so an index above 255 would wrap.
				byte index = (byte)indexMap.GetNearestColorIndex(pixels[offset++]);
				output[position++] = index;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				byte index = (byte)indexMap.GetNearestColorIndex(source[offset++]);
				output[position++] = index;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Blends each pixel over a background colour by its alpha, then converts it to YCbCr with a
	/// lookup table. Each component is written as a byte followed by a zero byte, 6 bytes per
	/// pixel.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class RgbaToYCbCrEncoder : YCbCrEncoderBase
	{
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			int[] table = YCbCrTable;
			byte[] output = buffer;
			int position = bufferIndex;
			// The background colour's R, G and B are read once per call from options.cuas(). They
			// are not re-read for each pixel.
			Color color = options.cuas();
			int backgroundRed = color.R;
			color = options.cuas();
			int backgroundGreen = color.G;
			color = options.cuas();
			int backgroundBlue = color.B;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int alpha = (pixel >> 24) & 0xFF;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				// Linear blend in integers. Alpha 255 keeps the pixel, alpha 0 gives the
				// background, and red 200 at alpha 128 over a background red of 0 gives 25600 /
				// 255 = 100.
				red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
				green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
				blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;
				// The table holds nine 256-entry blocks of fixed-point terms. Y sums blocks 0–2,
				// Cr sums blocks 3–5 and Cb sums blocks 6–8. The >> 16 drops the 16 fractional
				// bits.
				int luma = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				int chromaBlue = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				int chromaRed = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;
				// Each component is clamped to 0..255 because the fixed-point sums can fall
				// slightly outside the byte range.
				if (luma < 0)
				{
					luma = 0;
				}
				else if (luma > 255)
				{
					luma = 255;
				}
				if (chromaBlue < 0)
				{
					chromaBlue = 0;
				}
				else if (chromaBlue > 255)
				{
					chromaBlue = 255;
				}
				if (chromaRed < 0)
				{
					chromaRed = 0;
				}
				else if (chromaRed > 255)
				{
					chromaRed = 255;
				}
				// Order is Y, Cb, Cr, each at an even offset with a zero byte after it.
				output[position] = (byte)luma;
				output[position + 1] = 0;
				output[position + 2] = (byte)chromaBlue;
				output[position + 3] = 0;
				output[position + 4] = (byte)chromaRed;
				output[position + 5] = 0;
				position += 6;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			int[] table = YCbCrTable;
			byte[] output = buffer;
			int position = bufferIndex;
			Color color = options.cuas();
			int backgroundRed = color.R;
			color = options.cuas();
			int backgroundGreen = color.G;
			color = options.cuas();
			int backgroundBlue = color.B;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int alpha = (pixel >> 24) & 0xFF;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				red = (red * alpha + backgroundRed * (255 - alpha)) / 255;
				green = (green * alpha + backgroundGreen * (255 - alpha)) / 255;
				blue = (blue * alpha + backgroundBlue * (255 - alpha)) / 255;
				int luma = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				int chromaBlue = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				int chromaRed = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;
				if (luma < 0)
				{
					luma = 0;
				}
				else if (luma > 255)
				{
					luma = 255;
				}
				if (chromaBlue < 0)
				{
					chromaBlue = 0;
				}
				else if (chromaBlue > 255)
				{
					chromaBlue = 255;
				}
				if (chromaRed < 0)
				{
					chromaRed = 0;
				}
				else if (chromaRed > 255)
				{
					chromaRed = 255;
				}
				output[position] = (byte)luma;
				output[position + 1] = 0;
				output[position + 2] = (byte)chromaBlue;
				output[position + 3] = 0;
				output[position + 4] = (byte)chromaRed;
				output[position + 5] = 0;
				position += 6;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Writes R, G and B as 16-bit-wide samples, each the 8-bit value followed by a zero byte.
	/// Alpha is ignored.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Rgb24Encoder : PixelRowEncoder
	{
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				// Six bytes per pixel: red at offset 0, green at 2 and blue at 4.
				output[position] = (byte)red;
				output[position + 1] = 0;
				output[position + 2] = (byte)green;
				output[position + 3] = 0;
				output[position + 4] = (byte)blue;
				output[position + 5] = 0;
				position += 6;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				output[position] = (byte)red;
				output[position + 1] = 0;
				output[position + 2] = (byte)green;
				output[position + 3] = 0;
				output[position + 4] = (byte)blue;
				output[position + 5] = 0;
				position += 6;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Writes each palette index as a 16-bit value, high byte first, without the left shift the
	/// 16-bit palette encoder applies.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class Gray16Encoder : PixelRowEncoder
	{
		/// <summary>
		/// A null palette throws. The base receives 16 bits per sample.
		/// </summary>
		public Gray16Encoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 16, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478254011));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int index = indexMap.GetNearestColorIndex(pixels[offset++]);
				// Index 300 (0x012C) is written as 0x01, 0x2C.
				output[position++] = (byte)(index >> 8);
				output[position++] = (byte)index;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int index = indexMap.GetNearestColorIndex(source[offset++]);
				output[position++] = (byte)(index >> 8);
				output[position++] = (byte)index;
			}
			bufferIndex = position;
		}
	}

	/// <summary>
	/// Packs one bit per pixel, most significant bit first. The bit is set only where the looked-up
	/// index is 1.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class PaletteBitEncoder : PixelRowEncoder
	{
		/// <summary>
		/// Holds the whole packing loop's state in fields so that PackPaletteBits can run as a
		/// callback over raw int pointers and the caller can read the final position back.
		/// </summary>
		internal sealed class BitPackState
		{
			/// <summary>
			/// Pixels still to pack. It is decremented as each partial or full byte is filled.
			/// </summary>
			internal int remainingCount;

			internal byte[] targetBuffer;

			internal int targetIndex;

			/// <summary>
			/// Next bit to write within targetBuffer[targetIndex], 7 down to 0.
			/// </summary>
			internal int bitPosition;

			internal int sourceIndex;

			/// <summary>
			/// Per-call cache from pixel value to index, so repeated colours skip the lookup
			/// function.
			/// </summary>
			internal Dictionary<int, int> indexCache;

			internal int cachedIndex;

			internal IndexFunc indexFunc;

			/// <summary>
			/// Reads pixels from source starting at sourceIndex. The second pointer is not read.
			/// </summary>
			internal unsafe void PackPaletteBits(int* source, int* unused)
			{
				while (remainingCount > 0)
				{
					// Fills as many bits as remain in the current byte. Entering at bit 2 with 10
					// pixels writes bits 2..0, moves to the next byte, then writes 7 bits (7..1),
					// leaving bitPosition at 0.
					int bits = Math.Min(bitPosition + 1, remainingCount);
					byte value = targetBuffer[targetIndex];
					for (int i = 0; i < bits; i++)
					{
						int pixel = source[sourceIndex++];
						// On a cache miss, the index is computed once and stored. The out
						// parameter writes straight into the cachedIndex field.
						if (!indexCache.TryGetValue(pixel, out cachedIndex))
						{
							cachedIndex = indexFunc(pixel);
							indexCache.Add(pixel, cachedIndex);
						}
						byte mask = (byte)(1 << bitPosition);
						// Only index 1 sets the bit. Any other index clears it, so the existing
						// byte's other bits are preserved while this one is overwritten.
						if (cachedIndex == 1)
						{
							value = (byte)(value | mask);
						}
						else
						{
							value = (byte)(value & ~mask);
						}
						bitPosition--;
					}
					targetBuffer[targetIndex] = value;
					remainingCount -= bits;
					// Only a fully used byte advances targetIndex. A partial byte keeps its
					// position for the next call.
					if (bitPosition < 0)
					{
						bitPosition = 7;
						targetIndex++;
					}
				}
			}
		}

		public PaletteBitEncoder(TiffOptions tiffOptions, int imageWidth, int imageHeight, int channelCount, IColorPalette colorPalette, EncoderContext context)
			: base(tiffOptions, imageWidth, imageHeight, channelCount, 1, context)
		{
			if (colorPalette == null)
			{
				throw new ArgumentNullException(ResourceStrings.aifs(-1478254029));
			}
			palette = colorPalette;
			paletteHash = new PaletteIndexMap(colorPalette);
		}

		/// <summary>
		/// Copies the encoder's buffer position and bit into a fresh state object, runs the packing
		/// through BitPackerHelper.bqqx with PackPaletteBits as the callback, then copies position
		/// and bit back.
		/// </summary>
		protected unsafe override void EncodeRow(int[] pixels, int offset, int count)
		{
			BitPackState state = new BitPackState();
			state.remainingCount = count;
			state.sourceIndex = offset;
			PaletteIndexMap indexMap = paletteHash;
			state.indexFunc = indexMap.btmp;
			state.targetBuffer = buffer;
			state.targetIndex = bufferIndex;
			state.bitPosition = bitIndex;
			// A new cache per call keeps memory bounded to the colours of one call.
			state.indexCache = new Dictionary<int, int>();
			BitPackerHelper.bqqx(pixels, (int[])null, new BitPackerHelper.PackCallback(state.PackPaletteBits));
			bufferIndex = state.targetIndex;
			bitIndex = state.bitPosition;
		}

		/// <summary>
		/// Same bit packing as PackPaletteBits, done directly in locals over the PixelSource.
		/// </summary>
		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			PaletteIndexMap indexMap = paletteHash;
			IndexFunc indexFunc = indexMap.btmp;
			byte[] output = buffer;
			int position = bufferIndex;
			int bit = bitIndex;
			Dictionary<int, int> indexCache = new Dictionary<int, int>();
			while (count > 0)
			{
				// bits is bounded by the room left in the current byte (bit + 1) and by the pixels
				// left.
				int bits = Math.Min(bit + 1, count);
				byte value = output[position];
				for (int i = 0; i < bits; i++)
				{
					int pixel = source[offset++];
					int index;
					if (!indexCache.TryGetValue(pixel, out index))
					{
						index = indexFunc(pixel);
						indexCache.Add(pixel, index);
					}
					byte mask = (byte)(1 << bit);
					if (index == 1)
					{
						value = (byte)(value | mask);
					}
					else
					{
						value = (byte)(value & ~mask);
					}
					bit--;
				}
				output[position] = value;
				count -= bits;
				if (bit < 0)
				{
					bit = 7;
					position++;
				}
			}
			// bit is saved even when it sits mid-byte, so the next call continues in the same
			// byte.
			bufferIndex = position;
			bitIndex = bit;
		}
	}

	/// <summary>
	/// Converts RGB to YCbCr through the lookup table and writes three bytes per pixel, each the
	/// difference from the previous pixel's component modulo 256.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class YCbCrDeltaEncoder : YCbCrEncoderBase
	{
		/// <summary>
		/// The base is given 1 channel. rowLeft starts at the image width, which the end-of-row
		/// test below relies on.
		/// </summary>
		public YCbCrDeltaEncoder(int imageWidth, int imageHeight, int bitsPerSample, TiffOptions tiffOptions, EncoderContext context)
			: base(imageWidth, imageHeight, 1, bitsPerSample, tiffOptions, context)
		{
			rowLeft = imageWidth;
		}

		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			int[] table = YCbCrTable;
			byte[] output = buffer;
			int position = bufferIndex;
			byte previousLuma = oldY;
			byte previousChromaBlue = oldCb;
			byte previousChromaRed = oldCr;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// Same table layout and fixed-point shift as the other YCbCr encoders, with the
				// same clamp to 0..255.
				int luma = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				int chromaBlue = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				int chromaRed = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;
				if (luma < 0)
				{
					luma = 0;
				}
				else if (luma > 255)
				{
					luma = 255;
				}
				if (chromaBlue < 0)
				{
					chromaBlue = 0;
				}
				else if (chromaBlue > 255)
				{
					chromaBlue = 255;
				}
				if (chromaRed < 0)
				{
					chromaRed = 0;
				}
				else if (chromaRed > 255)
				{
					chromaRed = 255;
				}
				// The difference is taken on clamped bytes. Y 10 after Y 200 gives (10 − 200) mod
				// 256 = 66.
				output[position++] = (byte)((byte)luma - previousLuma);
				output[position++] = (byte)((byte)chromaBlue - previousChromaBlue);
				output[position++] = (byte)((byte)chromaRed - previousChromaRed);
				previousLuma = (byte)luma;
				previousChromaBlue = (byte)chromaBlue;
				previousChromaRed = (byte)chromaRed;
			}
			bufferIndex = position;
			// If this call consumes exactly the rest of the row, the carried Y, Cb and Cr reset to
			// 0 for the next row. Otherwise they carry into the next call.
			if (rowLeft - count == 0)
			{
				oldY = 0;
				oldCb = 0;
				oldCr = 0;
			}
			else
			{
				oldY = previousLuma;
				oldCb = previousChromaBlue;
				oldCr = previousChromaRed;
			}
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			int[] table = YCbCrTable;
			byte[] output = buffer;
			int position = bufferIndex;
			byte previousLuma = oldY;
			byte previousChromaBlue = oldCb;
			byte previousChromaRed = oldCr;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				int luma = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				int chromaBlue = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				int chromaRed = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;
				if (luma < 0)
				{
					luma = 0;
				}
				else if (luma > 255)
				{
					luma = 255;
				}
				if (chromaBlue < 0)
				{
					chromaBlue = 0;
				}
				else if (chromaBlue > 255)
				{
					chromaBlue = 255;
				}
				if (chromaRed < 0)
				{
					chromaRed = 0;
				}
				else if (chromaRed > 255)
				{
					chromaRed = 255;
				}
				output[position++] = (byte)((byte)luma - previousLuma);
				output[position++] = (byte)((byte)chromaBlue - previousChromaBlue);
				output[position++] = (byte)((byte)chromaRed - previousChromaRed);
				previousLuma = (byte)luma;
				previousChromaBlue = (byte)chromaBlue;
				previousChromaRed = (byte)chromaRed;
			}
			bufferIndex = position;
			if (rowLeft - count == 0)
			{
				oldY = 0;
				oldCb = 0;
				oldCr = 0;
			}
			else
			{
				oldY = previousLuma;
				oldCb = previousChromaBlue;
				oldCr = previousChromaRed;
			}
		}
	}

	/// <summary>
	/// Converts RGB to YCbCr through the shared lookup table, three bytes per pixel in Y, Cb, Cr
	/// order. Alpha is ignored.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	private sealed class YCbCrEncoder : YCbCrEncoderBase
	{
		protected override void EncodeRow(int[] pixels, int offset, int count)
		{
			int[] table = YCbCrTable;
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[offset++];
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				// The three table sums per component are fixed-point with 16 fractional bits.
				// After the shift, each is clamped into 0..255 before being stored.
				int luma = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				int chromaBlue = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				int chromaRed = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;
				if (luma < 0)
				{
					luma = 0;
				}
				else if (luma > 255)
				{
					luma = 255;
				}
				if (chromaBlue < 0)
				{
					chromaBlue = 0;
				}
				else if (chromaBlue > 255)
				{
					chromaBlue = 255;
				}
				if (chromaRed < 0)
				{
					chromaRed = 0;
				}
				else if (chromaRed > 255)
				{
					chromaRed = 255;
				}
				// Unlike the 6-byte RGBA-to-YCbCr encoder, these components are packed without
				// zero bytes between them.
				output[position++] = (byte)luma;
				output[position++] = (byte)chromaBlue;
				output[position++] = (byte)chromaRed;
			}
			bufferIndex = position;
		}

		protected override void EncodeRowFromSource(PixelSource source, int offset, int count)
		{
			int[] table = YCbCrTable;
			byte[] output = buffer;
			int position = bufferIndex;
			for (int i = 0; i < count; i++)
			{
				int pixel = source[offset++];
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				int luma = (table[red] + table[green + 256] + table[blue + 512]) >> 16;
				int chromaBlue = (table[red + 1536] + table[green + 1792] + table[blue + 2048]) >> 16;
				int chromaRed = (table[red + 768] + table[green + 1024] + table[blue + 1280]) >> 16;
				if (luma < 0)
				{
					luma = 0;
				}
				else if (luma > 255)
				{
					luma = 255;
				}
				if (chromaBlue < 0)
				{
					chromaBlue = 0;
				}
				else if (chromaBlue > 255)
				{
					chromaBlue = 255;
				}
				if (chromaRed < 0)
				{
					chromaRed = 0;
				}
				else if (chromaRed > 255)
				{
					chromaRed = 255;
				}
				output[position++] = (byte)luma;
				output[position++] = (byte)chromaBlue;
				output[position++] = (byte)chromaRed;
			}
			bufferIndex = position;
		}
	}
}
