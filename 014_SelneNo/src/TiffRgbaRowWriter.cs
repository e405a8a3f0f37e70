/*
 * Writes RGB or RGBA pixels into the shared row buffer as big-endian 16-bit samples. Writing
 * starts at bufferIndex, and the advanced position is stored back for the next call. A bit depth
 * of 64 enables alpha, and associated alpha storage additionally premultiplies the color channels.
 */
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal partial class TiffRgbaRowWriter : TiffRowEncoder
{
	public TiffRgbaRowWriter(TiffOptions options, int width, int height, int samplesPerPixel, int bitDepth, StreamSink sink)
		: base(options, width, height, samplesPerPixel, bitDepth, sink)
	{
		// Alpha is written at byte offsets 6 and 7 of each pixel, while each pixel advances by
		// bitsPerPixel / 8 bytes.
		this.hasAlpha = bitDepth == 64;
		this.premultiplyAlpha = this.hasAlpha && this.options.AlphaStorage == TiffAlphaStorage.Associated;
		this.bytesPerPixel = this.bitsPerPixel / 8;
	}

	protected sealed override void WriteRgba64Row(long[] pixels, int offset, int count)
	{
		int red;
		var output = this.buffer;
		var position = this.bufferIndex;
		for (var i = 0; i < count; i++)
		{
			int alpha, green, blue;
			var pixel = (long)pixels[offset++];
			// The channels are packed as alpha, red, green, blue, from the highest 16 bits to the
			// lowest.
			alpha = (int)((pixel >> 48) & 65535L);
			red = (int)((pixel >> 32) & 65535L);
			green = (int)((pixel >> 16) & 65535L);
			blue = (int)(pixel & 65535L);
			if (this.hasAlpha)
			{
				output[position + 6] = (byte)(alpha >> 8);
				output[position + 7] = (byte)alpha;
				if (this.premultiplyAlpha)
				{
					// Using long keeps 65535 * 65535 from overflowing an int. For example, red
					// 65535 with alpha 32768 gives 32768.
					red = (int)((long)red * alpha / 65535L);
					green = (int)((long)green * alpha / 65535L);
					blue = (int)((long)blue * alpha / 65535L);
				}
			}

			output[position] = (byte)(red >> 8);
			output[position + 1] = (byte)red;
			output[position + 2] = (byte)(green >> 8);
			output[position + 3] = (byte)green;
			output[position + 4] = (byte)(blue >> 8);
			output[position + 5] = (byte)blue;
			position += this.bytesPerPixel;
		}

		this.bufferIndex = position;
	}

	protected sealed override void WriteArgbRow(int[] pixels, int offset, int count)
	{
		int pixel;
		var output = this.buffer;
		var position = this.bufferIndex;
		for (var i = 0; i < count; i++)
		{
			int alpha, red, green, blue;
			pixel = pixels[offset++];
			// The mask removes the sign bits that the arithmetic shift copies in for pixels with a
			// high alpha.
			alpha = (int)(pixel >> 24) & 255;
			red = (int)(pixel >> 16) & 255;
			green = (pixel >> 8) & 255;
			blue = pixel & 255;
			if (this.hasAlpha)
			{
				output[position + 6] = (byte)alpha;
				output[position + 7] = 0;
				if (this.premultiplyAlpha)
				{
					// For example, red 200 with alpha 128 gives 25600 / 255 = 100 after integer
					// division.
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
			}

			// Each 8-bit value goes into the high byte with a zero low byte, so red 200 is written
			// as the 16-bit value 51200.
			output[position] = (byte)red;
			output[position + 1] = 0;
			output[position + 2] = (byte)green;
			output[position + 3] = 0;
			output[position + 4] = (byte)blue;
			output[position + 5] = 0;
			position += this.bytesPerPixel;
		}

		this.bufferIndex = position;
	}
}
