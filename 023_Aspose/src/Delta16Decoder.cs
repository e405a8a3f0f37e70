/*
 * Rebuilds 16-bit-per-channel RGBA pixels stored as deltas. Each pixel's red, green, blue and
 * alpha are the previous pixel's values plus a 16-bit delta, wrapping modulo 65536. The running
 * sums live in fields, so a row can be fed across several calls; BeginRow clears them so each row
 * starts from zero. UnpackSamples writes output pixels, while UnpackRowBytes only advances the
 * sums past bytes that produce no output.
 */
using System.Collections.Generic;

internal sealed class Delta16Decoder : PackedBitmapReader
{
	private readonly int bytesPerPixel;

	private readonly bool littleEndian;

	private int red;

	private int green;

	private int blue;

	private int alpha;

	public Delta16Decoder(int bitsPerPixel, int width, int height, ImageRegion region, ByteOrder byteOrder)
		: base(bitsPerPixel, width, height, region)
	{
		// Each pixel's data reads eight bytes, four 16-bit channels, while the input position
		// advances by this many bytes per pixel.
		this.bytesPerPixel = bitsPerPixel / 8;
		this.littleEndian = byteOrder == ByteOrder.LittleEndian;
	}

	/// <summary>
	/// Writes count pixels into the long array at targetIndex and advances it. Each color is
	/// divided by alpha, scaled back to 0..65535 and clamped. Example: alpha 0x8000 and red sum
	/// 0x4000 give scale 65535/32768, so red becomes 32767.5 + 0.5, stored as 32768.
	/// </summary>
	protected override void UnpackSamples(object target, ref int targetIndex, IList<byte> data, int offset, int sampleOffset, int count)
	{
		long[] array = (long[])target;
		int sumRed = this.red;
		int sumGreen = this.green;
		int sumBlue = this.blue;
		int sumAlpha = this.alpha;
		bool flag = this.littleEndian;
		for (int i = 0; i < count; i++)
		{
			int deltaRed;
			int deltaGreen;
			int deltaBlue;
			int deltaAlpha;
			if (flag)
			{
				deltaRed = (data[offset + 1] << 8) | data[offset];
				deltaGreen = (data[offset + 3] << 8) | data[offset + 2];
				deltaBlue = (data[offset + 5] << 8) | data[offset + 4];
				deltaAlpha = (data[offset + 7] << 8) | data[offset + 6];
			}
			else
			{
				deltaRed = (data[offset] << 8) | data[offset + 1];
				deltaGreen = (data[offset + 2] << 8) | data[offset + 3];
				deltaBlue = (data[offset + 4] << 8) | data[offset + 5];
				deltaAlpha = (data[offset + 6] << 8) | data[offset + 7];
			}
			// Masking with 0xFFFF keeps every sum within 0..65535, so a delta of 0xFFFF acts as
			// minus one.
			sumRed = (sumRed + deltaRed) & 0xFFFF;
			sumGreen = (sumGreen + deltaGreen) & 0xFFFF;
			sumBlue = (sumBlue + deltaBlue) & 0xFFFF;
			sumAlpha = (sumAlpha + deltaAlpha) & 0xFFFF;
			int outRed;
			int outGreen;
			int outBlue;
			// A zero alpha leaves the colors as summed, which also avoids dividing by zero.
			if (sumAlpha != 0)
			{
				float scale = 65535f / (float)sumAlpha;
				outRed = (int)(sumRed * scale + 0.5);
				outGreen = (int)(sumGreen * scale + 0.5);
				outBlue = (int)(sumBlue * scale + 0.5);
				if (outRed > 65535)
				{
					outRed = 65535;
				}
				if (outGreen > 65535)
				{
					outGreen = 65535;
				}
				if (outBlue > 65535)
				{
					outBlue = 65535;
				}
			}
			else
			{
				outRed = sumRed;
				outGreen = sumGreen;
				outBlue = sumBlue;
			}
			// Packs alpha into the top 16 bits, then red, green and blue, each in its own 16-bit
			// field.
			array[targetIndex++] = ((long)sumAlpha << 48) | ((long)outRed << 32) | ((long)outGreen << 16) | (uint)outBlue;
			offset += this.bytesPerPixel;
		}
		this.red = sumRed;
		this.green = sumGreen;
		this.blue = sumBlue;
		this.alpha = sumAlpha;
	}

	/// <summary>
	/// Advances the running sums exactly as UnpackSamples does but writes nothing. Signed deltas
	/// here give the same masked sums as the unsigned ones there.
	/// </summary>
	protected override void UnpackRowBytes(IList<byte> data, int offset, int sampleOffset, int count)
	{
		bool flag = this.littleEndian;
		int sumRed = this.red;
		int sumGreen = this.green;
		int sumBlue = this.blue;
		int sumAlpha = this.alpha;
		for (int i = 0; i < count; i++)
		{
			short deltaRed;
			short deltaGreen;
			short deltaBlue;
			short deltaAlpha;
			if (flag)
			{
				deltaRed = (short)((data[offset + 1] << 8) | data[offset]);
				deltaGreen = (short)((data[offset + 3] << 8) | data[offset + 2]);
				deltaBlue = (short)((data[offset + 5] << 8) | data[offset + 4]);
				deltaAlpha = (short)((data[offset + 7] << 8) | data[offset + 6]);
			}
			else
			{
				deltaRed = (short)((data[offset] << 8) | data[offset + 1]);
				deltaGreen = (short)((data[offset + 2] << 8) | data[offset + 3]);
				deltaBlue = (short)((data[offset + 4] << 8) | data[offset + 5]);
				deltaAlpha = (short)((data[offset + 6] << 8) | data[offset + 7]);
			}
			sumRed = (sumRed + deltaRed) & 0xFFFF;
			sumGreen = (sumGreen + deltaGreen) & 0xFFFF;
			sumBlue = (sumBlue + deltaBlue) & 0xFFFF;
			sumAlpha = (sumAlpha + deltaAlpha) & 0xFFFF;
			offset += this.bytesPerPixel;
		}
		this.red = sumRed;
		this.green = sumGreen;
		this.blue = sumBlue;
		this.alpha = sumAlpha;
	}

	/// <summary>
	/// Called at each row start, so deltas never carry over from the previous row.
	/// </summary>
	protected override void BeginRow()
	{
		alpha = 0;
		red = 0;
		green = 0;
		blue = 0;
	}
}
