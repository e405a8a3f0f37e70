/*
 * Expands 1-bit source data into a target pixel format, where each source bit selects one of two
 * colours. The constructor turns a pair of colours into a lookup table. For most formats this is a
 * 256-entry table that maps one source byte to its eight packed target pixels. For CMYK formats
 * above 32 bits per pixel it is a two-entry table of channel bytes. WritePixelRows copies the
 * overlap of two rectangles into a destination buffer row by row, and picks the packed path or
 * WriteCmykRows by the same format test the constructor uses.
 */
using System;
using SelneNo;
using ns151.jx.ns85.ns33.ns37;
using ns151.jx.ns85.ns37;
using ns237.jx.ns346;
using ns296.jx.ns315;
using ns0.jr.jdt;

namespace ns138.jx.ns139.ns147.ns148.jx;

internal sealed class RawDataConverter2
{
	private static readonly byte[] bitMasks;

	private readonly int bitsPerPixel;

	private readonly byte[][] lookupTable;

	private readonly byte[] sourceBits;

	private readonly int sourceWidth;

	private readonly RawDataSettings settings;

	private readonly int lineSize;

	public RawDataConverter2(byte alpha, byte[] data, Rectangle bounds, RawDataSettings rawDataSettings, object context, ConversionFlags flags)
	{
		if (data == null || data.Length == 0)
		{
			throw new ArgumentNullException("step must be > 0");
		}
		lineSize = rawDataSettings.LineSize;
		bitsPerPixel = rawDataSettings.PixelDataFormat.BitsPerPixel;
		// This test must match the one in WritePixelRows, because each table shape is read only by
		// its own writer.
		if ((rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyk || rawDataSettings.PixelDataFormat == PixelDataFormat.Cmyka) && rawDataSettings.PixelDataFormat.BitsPerPixel > 32)
		{
			lookupTable = BuildColorBytes(ColorConversion4.GetWhiteArgb(), ColorConversion4.GetBlackArgb(), alpha, rawDataSettings, context, flags);
		}
		else
		{
			int[] colors = GetPaletteRange(alpha, rawDataSettings, context, flags);
			lookupTable = BuildLookupTable(colors, bitsPerPixel);
		}
		sourceBits = data;
		sourceWidth = bounds.Width;
		settings = rawDataSettings;
	}

	public static int[] GetPaletteRange(byte alpha, RawDataSettings rawDataSettings, object context, ConversionFlags flags)
	{
		int white = ColorConversion4.GetWhiteArgb();
		int black = ColorConversion4.GetBlackArgb();
		IColorPalette colorPalette = rawDataSettings.ColorPalette;
		int[] array = ConvertColorPair(white, black, colorPalette, alpha, rawDataSettings, context, flags);
		// If white and black convert to the same value and a palette exists, the first and last
		// palette entries are tried instead. Without a palette, the equal pair is kept and the
		// check below throws.
		if (array[0] == array[1] && colorPalette != null)
		{
			int first = colorPalette.GetArgb32Color(0);
			black = colorPalette.GetArgb32Color(colorPalette.EntriesCount - 1);
			array = ConvertColorPair(first, black, colorPalette, alpha, rawDataSettings, context, flags);
		}
		if (array[0] == array[1])
		{
			throw new ArgumentException("Colors are indistinguishable.", "customColor");
		}
		return array;
	}

	public void WritePixelRows(Rectangle destinationRect, byte[] destination, Rectangle bufferRect)
	{
		if ((settings.PixelDataFormat != PixelDataFormat.Cmyk && settings.PixelDataFormat != PixelDataFormat.Cmyka) || settings.PixelDataFormat.BitsPerPixel <= 32)
		{
			Rectangle rectangle = Rectangle.Intersect(destinationRect, bufferRect);
			// The bit offset of the first written pixel inside its destination byte; it is the
			// same for every row. For example, 3 pixels at 4 bpp is 12 bits, giving offset 4.
			int leadingBits = (rectangle.Left - bufferRect.Left) * bitsPerPixel;
			int bitOffset = leadingBits % 8;
			// Skip the rows above the intersection, then round the skipped bits down to the byte
			// holding the first partial pixel. Example: 5 pixels at 2 bpp is 10 bits, in byte 1.
			int rowStart = (rectangle.Top - bufferRect.Top) * lineSize;
			rowStart += leadingBits / 8;
			// Index into the 1-bit source, at eight pixels per byte, computed from the
			// intersection's own top and left.
			int pixelIndex = rectangle.Top * sourceWidth + rectangle.Left;
			for (int i = 0; i < rectangle.Height; i++)
			{
				int pixelInByte = pixelIndex % 8;
				int sourceIndex = pixelIndex / 8;
				int remaining = rectangle.Width;
				int count = Math.Min(8 - pixelInByte, remaining);
				// Skips the lookup entry's bits for the pixels before the start. Example:
				// pixelIndex 13 at 2 bpp gives pixelInByte 5, sourceIndex 1 and startBit 10, so
				// entryIndex is 1 and entryShift is 2.
				int startBit = pixelInByte * bitsPerPixel;
				int entryIndex = startBit / 8;
				int entryShift = startBit % 8;
				int outIndex = rowStart;
				int pendingBits = 0;
				int accumulator = 0;
				if (bitOffset != 0)
				{
					// Keeps the high bitOffset bits already in the first destination byte and
					// counts them as pending, so new pixels follow them. For bitOffset 2 the mask
					// is ~63, which keeps the top two bits.
					accumulator = (byte)(destination[outIndex] & ~((256 >> bitOffset) - 1)) << 24;
					pendingBits = bitOffset;
				}
				while (count > 0)
				{
					byte[] entry = lookupTable[sourceBits[sourceIndex]];
					int shift = 24 - pendingBits;
					int bitsLeft = count * bitsPerPixel;
					do
					{
						byte b = (byte)(entry[entryIndex++] << entryShift);
						accumulator |= b << shift;
						pendingBits += 8 - entryShift;
						shift = 24 - pendingBits;
						bitsLeft -= 8 - entryShift;
						entryShift = 0;
						// When the last entry byte holds more bits than the run needs, the extra
						// bits are dropped from the pending count.
						if (bitsLeft < 0)
						{
							pendingBits += bitsLeft;
						}
						// Whole bytes are flushed when more than 24 bits are pending, so the next
						// byte still fits in 32 bits, or when the run ends. A leftover partial
						// byte carries over into the next source byte.
						if (pendingBits > 24 || bitsLeft <= 0)
						{
							while (pendingBits >= 8)
							{
								destination[outIndex++] = (byte)((uint)accumulator >> 24);
								accumulator <<= 8;
								pendingBits -= 8;
							}
							shift = 24 - pendingBits;
						}
					}
					while (bitsLeft > 0);
					remaining -= count;
					entryIndex = 0;
					sourceIndex++;
					count = Math.Min(8, remaining);
				}
				if (pendingBits > 0)
				{
					byte b = destination[outIndex];
					// Merges the final partial byte. The low 8 - pendingBits bits of the existing
					// destination byte are kept (3 pending bits give mask 31), and the top
					// pendingBits bits come from the accumulator.
					int mask = (1 << 8 - pendingBits) - 1;
					b = (byte)(b & mask);
					mask = ~mask;
					accumulator = (int)((uint)accumulator >> 24) & mask;
					b = (byte)(b | accumulator);
					destination[outIndex] = b;
				}
				rowStart += lineSize;
				pixelIndex += sourceWidth;
			}
		}
		else
		{
			WriteCmykRows(destinationRect, destination, bufferRect);
		}
	}

	internal static byte[][] BuildColorBytes(int firstArgb, int secondArgb, byte alpha, RawDataSettings rawDataSettings, object context, ConversionFlags flags)
	{
		PixelDataFormat pixelDataFormat = rawDataSettings.PixelDataFormat;
		byte[] array;
		byte[] array2;
		byte[] array3;
		// The low three bytes of each ARGB value, highest first, form two 24-bit RGB pixels for
		// the converter.
		byte[] array4 = new byte[6] { (byte)(firstArgb >> 16), (byte)(firstArgb >> 8), (byte)firstArgb, (byte)(secondArgb >> 16), (byte)(secondArgb >> 8), (byte)secondArgb };
		if (pixelDataFormat == PixelDataFormat.Cmyk || pixelDataFormat == PixelDataFormat.Cmyka)
		{
			Rectangle rectangle = new Rectangle(0, 0, 2, 1);
			PixelRowConverter converter = new PixelRowConverter();
			converter.Configure(2, 1, 6, null, PixelDataFormat.Rgb24Bpp, rectangle, null, PixelDataFormat.Cmyk, 8, rawDataSettings.DitheringMethod, null, null, 0, context, flags);
			array = new byte[8];
			converter.ReadRegion(rectangle, array4, 0, array, 0);
		}
		else
		{
			array = array4;
		}
		// Cmyka entries add the given alpha as a fifth byte. Entry 0 comes from the first colour
		// and entry 1 from the second.
		if (pixelDataFormat == PixelDataFormat.Cmyka)
		{
			array2 = new byte[5]
			{
				array[0],
				array[1],
				array[2],
				array[3],
				alpha
			};
			array3 = new byte[5]
			{
				array[4],
				array[5],
				array[6],
				array[7],
				alpha
			};
		}
		else
		{
			array2 = new byte[4] { array[0], array[1], array[2], array[3] };
			array3 = new byte[4] { array[4], array[5], array[6], array[7] };
		}
		return new byte[2][] { array2, array3 };
	}

	private static byte[][] BuildLookupTable(int[] colors, int bitsPerPixel)
	{
		int value;
		int pendingBits;
		int accumulator;
		byte[][] array = new byte[256][];
		// Eight pixels of bitsPerPixel bits each fill exactly bitsPerPixel bytes, for example 4
		// bytes at 4 bpp.
		int entrySize = (8 * bitsPerPixel + 7) / 8;
		for (value = 0; value < 256; value++)
		{
			array[value] = new byte[entrySize];
			pendingBits = 0;
			accumulator = 0;
			int outIndex = 0;
			for (int i = 0; i < 8; i++)
			{
				int colorIndex = (value & bitMasks[i]) >> i;
				int color = colors[colorIndex];
				// Pixels fill the accumulator from the top down, pixel 0 first. At 4 bpp, pixel 0
				// lands in bits 28 to 31 and pixel 1 in bits 24 to 27; the top byte is then
				// complete and is emitted.
				int shift = 32 - bitsPerPixel - pendingBits;
				accumulator |= color << shift;
				pendingBits += bitsPerPixel;
				while (pendingBits >= 8)
				{
					array[value][outIndex] = (byte)((uint)accumulator >> 24);
					outIndex++;
					pendingBits -= 8;
					accumulator <<= 8;
				}
			}
			if (pendingBits > 0)
			{
				array[value][outIndex] = (byte)((uint)accumulator >> 24);
			}
		}
		return array;
	}

	private static int[] ConvertColorPair(int firstArgb, int secondArgb, IColorPalette palette, byte alpha, RawDataSettings rawDataSettings, object context, ConversionFlags flags)
	{
		int bitsPerPixel = rawDataSettings.PixelDataFormat.BitsPerPixel;
		if (bitsPerPixel <= 32)
		{
			PixelDataFormat pixelDataFormat = PixelDataFormat.Rgb32Bpp;
			byte[] source = new byte[8]
			{
				(byte)(firstArgb >> 16),
				(byte)(firstArgb >> 8),
				(byte)firstArgb,
				alpha,
				(byte)(secondArgb >> 16),
				(byte)(secondArgb >> 8),
				(byte)secondArgb,
				alpha
			};
			Rectangle rectangle = new Rectangle(0, 0, 1, 1);
			PixelRowConverter3 converter = PixelConverterFactory.yde(1, 1, 4, null, pixelDataFormat, rectangle, palette, rawDataSettings.PixelDataFormat, 4, rawDataSettings.DitheringMethod, rawDataSettings.IndexedColorConverter, rawDataSettings.CustomColorConverter, rawDataSettings.FallbackIndex, context, flags);
			int bytesPerPixel = (bitsPerPixel + 7) / 8;
			byte[] converted = new byte[bytesPerPixel * 2];
			// The region is converted twice, from source offsets 0 and 4, into adjacent slots. A
			// byte count other than one pixel's worth means the format or palette could not be
			// converted.
			if (converter.ReadRegion(rectangle, source, 0, converted, 0) != bytesPerPixel)
			{
				throw new ArgumentException("Unknown pixel format or palette is not set.");
			}
			if (converter.ReadRegion(rectangle, source, 4, converted, bytesPerPixel) != bytesPerPixel)
			{
				throw new ArgumentException("Unknown pixel format or palette is not set.");
			}
			int[] result = new int[2];
			// Sub-byte pixels sit in the high bits of their byte, so the joined value is shifted
			// down by the unused bits. At 4 bpp the shift is 4; at 16 bpp it is 8, which is reset
			// to 0.
			int shift = 8 - bitsPerPixel % 8;
			if (shift == 8)
			{
				shift = 0;
			}
			for (int index = 0; index < 2; index++)
			{
				int value = 0;
				for (int i = 0; i < bytesPerPixel; i++)
				{
					value <<= 8;
					value |= converted[index * bytesPerPixel + i];
				}
				result[index] = value >> shift;
			}
			return result;
		}
		throw new NotSupportedException("Didn't implement");
	}

	private void WriteCmykRows(Rectangle destinationRect, byte[] destination, Rectangle bufferRect)
	{
		Rectangle rectangle = Rectangle.Intersect(destinationRect, bufferRect);
		byte[] array = sourceBits;
		int channels = settings.PixelDataFormat.ChannelsCount;
		int sourceIndex = 0;
		int bitIndex = 0;
		int outIndex = 0;
		int rowPadding = settings.LineSize - rectangle.Width * channels;
		for (int i = 0; i < rectangle.Height; i++)
		{
			int x = 0;
			while (x < rectangle.Width)
			{
				// Source bits are read lowest first and continue across rows with no per-row byte
				// alignment, and writing starts at destination index 0.
				if (bitIndex == 8)
				{
					sourceIndex++;
					bitIndex = 0;
				}
				byte b = (byte)((array[sourceIndex] >> bitIndex) & 1);
				byte[] entry = lookupTable[b];
				for (int j = 0; j < channels; j++)
				{
					destination[outIndex++] = entry[j];
				}
				x++;
				bitIndex++;
			}
			outIndex += rowPadding;
		}
	}
}
