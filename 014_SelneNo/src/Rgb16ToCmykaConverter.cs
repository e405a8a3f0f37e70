/*
 * Expands 16-bit RGB pixels, two little-endian bytes each, into four bytes per pixel computed
 * through CMYK. Each channel is scaled to 0..255, and black is the smallest of the inverted
 * channels. The bytes written are 255 times one minus each ink, so the first three equal red,
 * green and blue again up to rounding, and the fourth is 255 - 255*black. Pure black and pure
 * white are written directly.
 */
using System;

internal sealed class Rgb16ToCmykaConverter : CmykRowConverterBase
{
	protected override void ConvertRgb555Rows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + SourceStride * i;
			// The source advances two bytes per pixel from rows spaced by SourceStride, while each
			// destination row starts at its own stride offset and takes four bytes per pixel.
			int destIndex = i * destinationStride + destinationOffset;
			int byteOffset = 0;
			int j = 0;
			while (j < width)
			{
				int pixel = (int)source[rowStart + byteOffset] | ((int)source[rowStart + byteOffset + 1] << 8);
				// 5-bit channels scale by 255/31 with rounding, so 31 gives 255 and 16 gives 132;
				// bit 15 is ignored.
				byte red = (byte)((double)((pixel & 0x7C00) >> 10) / 31.0 * 255.0 + 0.5);
				byte green = (byte)((double)((pixel & 0x3E0) >> 5) / 31.0 * 255.0 + 0.5);
				byte blue = (byte)((double)(pixel & 0x1F) / 31.0 * 255.0 + 0.5);
				// Pure black gives black = 1, which would make the division below 0/0, so it is
				// written as all zeros instead.
				if (blue == 0 && green == 0 && red == 0)
				{
					destination[destIndex++] = 0;
					destination[destIndex++] = 0;
					destination[destIndex++] = 0;
					destination[destIndex++] = 0;
				}
				else if (blue == byte.MaxValue && green == byte.MaxValue && red == byte.MaxValue)
				{
					destination[destIndex++] = byte.MaxValue;
					destination[destIndex++] = byte.MaxValue;
					destination[destIndex++] = byte.MaxValue;
					destination[destIndex++] = byte.MaxValue;
				}
				else
				{
					double yellow = 1.0 - (double)blue / 255.0;
					double magenta = 1.0 - (double)green / 255.0;
					double cyan = 1.0 - (double)red / 255.0;
					double black = Math.Min(Math.Min(Math.Min(1.0, cyan), magenta), yellow);
					// Removes the shared black part: red 255, green 0, blue 0 gives c 0, m 1, y 1
					// and black 0, which is written as 255, 0, 0, 255.
					cyan = (cyan - black) / (1.0 - black);
					magenta = (magenta - black) / (1.0 - black);
					yellow = (yellow - black) / (1.0 - black);
					byte outCyan = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
					byte outMagenta = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
					byte outYellow = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
					byte outBlack = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - black)));
					destination[destIndex++] = outCyan;
					destination[destIndex++] = outMagenta;
					destination[destIndex++] = outYellow;
					destination[destIndex++] = outBlack;
				}
				byteOffset += 2;
				j++;
			}
		}
	}

	protected override void ConvertRgb565Rows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + SourceStride * i;
			int destIndex = i * destinationStride + destinationOffset;
			int byteOffset = 0;
			int j = 0;
			while (j < width)
			{
				int pixel = (int)source[rowStart + byteOffset] | ((int)source[rowStart + byteOffset + 1] << 8);
				// Here red is the top five bits (0xF800).
				byte red = (byte)((double)((pixel & 0xF800) >> 11) / 31.0 * 255.0 + 0.5);
				// Green has six bits here, so it scales by 255/63: 63 gives 255 and 32 gives 130.
				byte green = (byte)((double)((pixel & 0x7E0) >> 5) / 63.0 * 255.0 + 0.5);
				byte blue = (byte)((double)(pixel & 0x1F) / 31.0 * 255.0 + 0.5);
				if (blue == 0 && green == 0 && red == 0)
				{
					destination[destIndex++] = 0;
					destination[destIndex++] = 0;
					destination[destIndex++] = 0;
					destination[destIndex++] = 0;
				}
				else if (blue == byte.MaxValue && green == byte.MaxValue && red == byte.MaxValue)
				{
					destination[destIndex++] = byte.MaxValue;
					destination[destIndex++] = byte.MaxValue;
					destination[destIndex++] = byte.MaxValue;
					destination[destIndex++] = byte.MaxValue;
				}
				else
				{
					double yellow = 1.0 - (double)blue / 255.0;
					double magenta = 1.0 - (double)green / 255.0;
					double cyan = 1.0 - (double)red / 255.0;
					// Same CMYK step as in the 555 method, with the same all-zero and all-255
					// shortcuts.
					double black = Math.Min(Math.Min(Math.Min(1.0, cyan), magenta), yellow);
					cyan = (cyan - black) / (1.0 - black);
					magenta = (magenta - black) / (1.0 - black);
					yellow = (yellow - black) / (1.0 - black);
					byte outCyan = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
					byte outMagenta = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
					byte outYellow = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
					byte outBlack = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - black)));
					destination[destIndex++] = outCyan;
					destination[destIndex++] = outMagenta;
					destination[destIndex++] = outYellow;
					destination[destIndex++] = outBlack;
				}
				byteOffset += 2;
				j++;
			}
		}
	}
}
