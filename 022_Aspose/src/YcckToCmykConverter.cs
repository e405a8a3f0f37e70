/*
 * Converts YCbCr samples to four bytes per pixel. Each pixel becomes RGB, then CMY, and black is
 * the smallest of the three and 1. The output bytes are the inverted colors scaled by 1 - black.
 * Because (1 - c') * (1 - k) = 1 - c, the first three bytes work out to the clamped red, green and
 * blue, and the fourth is 255 * (1 - black). ConvertRow reads interleaved triples;
 * ExpandGrayscaleRegion reads three separate planes through lookup tables.
 */
using System;
using Aspose.PSD;

internal sealed class YcckToCmykConverter : YCbCrToRgbBase
{
	public YcckToCmykConverter()
	{
	}

	protected override void ConvertRow(byte[] source, int sourceOffset, int width, int height, int stride, byte[] destination, int destinationOffset, int destinationStride)
	{
		float black = 0f;
		int outputIndex = 0;
		// Walks the whole source array three bytes at a time and writes four bytes per pixel from
		// destination index 0, so destination needs 4/3 of the source's length.
		for (int i = 0; i < source.Length; i += 3)
		{
			int luma = (int)source[i];
			int cb = (int)source[i + 1];
			int cr = (int)source[i + 2];
			// Chroma is centered on 128. For example, Y 100, Cb 128, Cr 228 gives red 240.2, green
			// 28.586 and blue 100.
			float red = (float)((double)luma + 1.402 * ((double)cr - 128.0));
			float green = (float)((double)luma - 0.34414 * ((double)cb - 128.0) - 0.71414 * ((double)cr - 128.0));
			float blue = (float)((double)luma + 1.772 * ((double)cb - 128.0));
			float cyan = 1f - red / 255f;
			float magenta = 1f - green / 255f;
			float yellow = 1f - blue / 255f;
			black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
			// When black is close to 1, the colors are zeroed instead of dividing by a near-zero 1
			// - black.
			if ((double)Math.Abs(black - 1f) < 0.001)
			{
				yellow = (cyan = (magenta = 0f));
			}
			else
			{
				cyan = (cyan - black) / (1f - black);
				magenta = (magenta - black) / (1f - black);
				yellow = (yellow - black) / (1f - black);
			}
			// Clamping to 0..255 catches RGB values that the float math pushed out of range.
			destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
			destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
			destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
			destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
		}
	}

	protected override void ExpandGrayscaleRegion(Rectangle area, byte[][] planes, int planeOffset, int sourceWidth, int sourceHeight, int channelCount, byte[] destination, int destinationOffset, int destinationStride, int stride)
	{
		float black;
		int outputIndex = 0;
		// rowGap skips from the end of the area in one row to its start in the next. index starts
		// at the area's top-left corner within the planes.
		int rowGap = stride - area.Width;
		int index = planeOffset + area.Left + area.Top * stride;
		int rangeOffset = ConverterTables.ahln();
		byte[] rangeLimit = ConverterTables.aufz();
		byte[] lumaPlane = planes[0];
		byte[] cbPlane = planes[1];
		byte[] crPlane = planes[2];
		for (int i = 0; i < area.Height; i++)
		{
			for (int j = area.Left; j < area.Right; j++)
			{
				byte luma = lumaPlane[index];
				byte cb = cbPlane[index];
				byte cr = crPlane[index];
				// Table lookups replace the float math. rangeLimit, indexed from luma plus
				// rangeOffset, clamps each sum, and the green term's two fixed-point parts are
				// added and then shifted right 16.
				int baseIndex = (int)luma + rangeOffset;
				int red = (int)rangeLimit[baseIndex + (int)YCbCrToRgbBase.CrToRed[(int)cr]];
				int green = (int)rangeLimit[baseIndex + (YCbCrToRgbBase.CbToGreen[(int)cb] + YCbCrToRgbBase.CrToGreen[(int)cr] >> 16)];
				int blue = (int)rangeLimit[baseIndex + (int)YCbCrToRgbBase.CbToBlue[(int)cb]];
				float cyan = 1f - (float)red / 255f;
				float magenta = 1f - (float)green / 255f;
				float yellow = 1f - (float)blue / 255f;
				black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
				if ((double)Math.Abs(black - 1f) < 0.001)
				{
					yellow = (magenta = (cyan = 0f));
				}
				else
				{
					cyan = (cyan - black) / (1f - black);
					magenta = (magenta - black) / (1f - black);
					yellow = (yellow - black) / (1f - black);
				}
				destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
				destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
				destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
				destination[outputIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
				index++;
			}
			index += rowGap;
		}
	}
}
