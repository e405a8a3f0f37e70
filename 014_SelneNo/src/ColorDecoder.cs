/*
 * Turns rows of byte deltas into packed 32-bit pixels. Each channel is a running byte sum of the
 * line bytes, carried across CopyPixels and OnPixelRun calls in the channel fields and zeroed by
 * OnNewRow. With a non-null stream, four sums are packed straight into one int. Otherwise a fifth
 * sum becomes the top byte and divides the three inverted color channels.
 */
using System.IO;
using SelneNo;

internal sealed class ColorDecoder : ArgbPixelReader
{
	private byte channel1;

	private byte channel2;

	private byte channel3;

	private byte channel4;

	private byte channel5;

	private readonly MemoryStream sourceStream;

	public ColorDecoder(MemoryStream stream, int x, int y, int pixelsWidth, Rectangle rectangle)
		: base(stream, x, y, pixelsWidth, rectangle)
	{
		sourceStream = stream;
	}

	/// <summary>
	/// Writes bytesLength pixels, advancing pos by bjfi per pixel, then saves the sums so the next
	/// call continues the same row.
	/// </summary>
	protected override void CopyPixels(object bitmap, ref int dstPos, byte[] lineBuffer, int pos, int size, int bytesLength)
	{
		int[] pixels = (int[])bitmap;
		int value1 = channel1;
		int value2 = channel2;
		int value3 = channel3;
		int value4 = channel4;
		if (sourceStream != null)
		{
			for (int i = 0; i < bytesLength; i++)
			{
				// The byte cast wraps each sum, e.g. 200 + 100 gives 44.
				value1 = (byte)(lineBuffer[pos] + value1);
				value2 = (byte)(lineBuffer[pos + 1] + value2);
				value3 = (byte)(lineBuffer[pos + 2] + value3);
				value4 = (byte)(lineBuffer[pos + 3] + value4);
				int pixel = (value1 << 24) | (value2 << 16) | (value3 << 8) | value4;
				pixels[dstPos++] = pixel;
				pos += bjfi;
			}
		}
		else
		{
			int value5 = channel5;
			for (int j = 0; j < bytesLength; j++)
			{
				value1 = (byte)(lineBuffer[pos] + value1);
				value2 = (byte)(lineBuffer[pos + 1] + value2);
				value3 = (byte)(lineBuffer[pos + 2] + value3);
				value4 = (byte)(lineBuffer[pos + 3] + value4);
				value5 = (byte)(lineBuffer[pos + 4] + value5);
				// A zero fifth sum yields an all-zero pixel, which also keeps the divisions below
				// from dividing by zero.
				if (value5 == 0)
				{
					pixels[dstPos++] = 0;
				}
				else
				{
					// E.g. value1 55, value4 0, value5 100: 200 * 255 / 100 = 510, clamped to 255
					// below; with value5 255 it stays 200.
					int red = (255 - value1) * (255 - value4) / value5;
					int green = (255 - value2) * (255 - value4) / value5;
					int blue = (255 - value3) * (255 - value4) / value5;
					if (red > 255)
					{
						red = 255;
					}
					if (green > 255)
					{
						green = 255;
					}
					if (blue > 255)
					{
						blue = 255;
					}
					int pixel = (value5 << 24) | (red << 16) | (green << 8) | blue;
					pixels[dstPos++] = pixel;
				}
				pos += bjfi;
			}
			channel5 = (byte)value5;
		}
		channel1 = (byte)value1;
		channel2 = (byte)value2;
		channel3 = (byte)value3;
		channel4 = (byte)value4;
	}

	/// <summary>
	/// Advances the same running sums over yMax pixels without writing any, so later pixels in the
	/// row still decode from the right base.
	/// </summary>
	protected override void OnPixelRun(byte[] lineBuffer, int pos, int yStart, int yMax)
	{
		int value1 = channel1;
		int value2 = channel2;
		int value3 = channel3;
		int value4 = channel4;
		int value5 = channel5;
		for (int i = 0; i < yMax; i++)
		{
			value1 = (byte)(lineBuffer[pos] + value1);
			value2 = (byte)(lineBuffer[pos + 1] + value2);
			value3 = (byte)(lineBuffer[pos + 2] + value3);
			value4 = (byte)(lineBuffer[pos + 3] + value4);
			value5 = sourceStream != null ? value5 : (byte)(lineBuffer[pos + 4] + value5);
			pos += bjfi;
		}
		channel1 = (byte)value1;
		channel2 = (byte)value2;
		channel3 = (byte)value3;
		channel4 = (byte)value4;
		channel5 = (byte)value5;
	}

	protected override void OnNewRow()
	{
		channel4 = 0;
		channel1 = 0;
		channel2 = 0;
		channel3 = (channel5 = 0);
	}
}
