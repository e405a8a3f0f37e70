/*
 * Packs ARGB pixels into a byte buffer as big-endian 16-bit red, green and blue samples, with
 * alpha stored at bytes 6 and 7 only for 64-bit sources. bufferIndex advances by bytesPerPixel per
 * pixel, so successive calls append. WriteRow64 splits 16-bit channels from a long, and WriteRow32
 * takes 8-bit channels from an int. With associated alpha storage, the color channels are
 * premultiplied before they are written.
 */
using System.Runtime.CompilerServices;

namespace SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal partial class TiffPixelWriter : IccProfileStage
{
	public TiffPixelWriter(TiffOptions tiffOptions, int width, int height, int stride, int sourceBitsPerPixel, BufferPool2 bufferPool)
		: base(tiffOptions, width, height, stride, sourceBitsPerPixel, bufferPool)
	{
		hasAlpha = sourceBitsPerPixel == 64;
		premultiplyAlpha = hasAlpha && options.AlphaStorage == TiffAlphaStorage.Associated;
		// For example, 64 bits per pixel gives 8 bytes and 48 gives 6.
		bytesPerPixel = base.bitsPerPixel / 8;
	}

	protected override void WriteRow64(long[] pixels, int offset, int count)
	{
		int index = bufferIndex;
		for (int i = 0; i < count; i++)
		{
			long pixel = pixels[offset++];
			long alpha = (pixel >> 48) & 0xFFFF;
			long red = (pixel >> 32) & 0xFFFF;
			long green = (pixel >> 16) & 0xFFFF;
			long blue = pixel & 0xFFFF;
			if (hasAlpha)
			{
				base.buffer[index + 6] = (byte)(alpha >> 8);
				base.buffer[index + 7] = (byte)alpha;
				if (premultiplyAlpha)
				{
					// For example, red 65535 with alpha 32768 becomes 32768.
					red = red * alpha / 65535;
					green = green * alpha / 65535;
					blue = blue * alpha / 65535;
				}
			}
			base.buffer[index] = (byte)(red >> 8);
			base.buffer[index + 1] = (byte)red;
			base.buffer[index + 2] = (byte)(green >> 8);
			base.buffer[index + 3] = (byte)green;
			base.buffer[index + 4] = (byte)(blue >> 8);
			base.buffer[index + 5] = (byte)blue;
			index += bytesPerPixel;
		}
		bufferIndex = index;
	}

	protected override void WriteRow32(int[] pixels, int offset, int count)
	{
		int index = bufferIndex;
		for (int i = 0; i < count; i++)
		{
			int pixel = pixels[offset++];
			int alpha = (pixel >> 24) & 0xFF;
			int red = (pixel >> 16) & 0xFF;
			int green = (pixel >> 8) & 0xFF;
			int blue = pixel & 0xFF;
			if (hasAlpha)
			{
				base.buffer[index + 6] = (byte)alpha;
				base.buffer[index + 7] = 0;
				if (premultiplyAlpha)
				{
					// The integer division truncates: red 200 with alpha 128 becomes 25600 / 255 =
					// 100.
					red = (red * alpha) / 255;
					green = (green * alpha) / 255;
					blue = (blue * alpha) / 255;
				}
			}
			base.buffer[index] = (byte)red;
			// Each 8-bit value fills the high byte and 0 fills the low byte, so 200 is stored as
			// 200 * 256.
			base.buffer[index + 1] = 0;
			base.buffer[index + 2] = (byte)green;
			base.buffer[index + 3] = 0;
			base.buffer[index + 4] = (byte)blue;
			base.buffer[index + 5] = 0;
			index += bytesPerPixel;
		}
		bufferIndex = index;
	}
}
