/*
 * Routes the base writer's bit-packed pixel bytes through an IPaletteSource. Incoming bytes are
 * handed to the source, and each output pixel is read back from it and packed as opaque ARGB.
 */
using SelneNo;

/// <summary>
/// Decodes pixels read from a palette source into opaque 32-bit ARGB values.
/// </summary>
internal sealed class RgbPixelDecoder : BitPackedPixelWriter
{
	readonly IPaletteSource source;

	public RgbPixelDecoder(int width, int height, int quality, Rectangle lines, IPaletteSource bufferPart) : base(width, height, quality, lines)
	{
		source = bufferPart;
	}

	protected override void WritePixels(object result, ref int start, byte[] buffer, int offset, int length, int count)
	{
		int rgb;
		int red;
		int green;
		int blue;
		int[] results = (int[])result;
		for (int i = 0; i < count; i++)
		{
			// Read advances offset by whatever it consumes; the first three bytes are taken as
			// red, green and blue.
			byte[] rgbValue = source.Read(buffer, ref offset);
			red = rgbValue[0] << 16;
			green = rgbValue[1] << 8;
			blue = rgbValue[2];
			// For example, bytes 0x12, 0x34 and 0x56 give 0xFF123456, and alpha is 0xFF for every
			// pixel.
			rgb = unchecked((int)0xff000000) | red | green | blue;
			results[start++] = rgb;
		}
	}

	protected override void BeginRow()
	{
		source.Flush();
	}

	protected override void CopyPixels(byte[] content, int currentPosition, int length, int count)
	{
		source.Write(content, currentPosition, length, count);
	}
}
