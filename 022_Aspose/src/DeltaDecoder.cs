/// <summary>
/// Undoes byte-wise delta coding of interleaved pixel rows. Each channel byte is added, wrapping
/// modulo 256, to the value decoded for the previous pixel. The running values live in fields, so
/// they carry across DecodeRows and SkipRows calls until ResetState zeroes them. A non-null stream
/// selects four channels packed straight into an int. Otherwise a fifth byte acts as alpha, and the
/// four channels are combined into RGB.
/// </summary>
internal sealed class DeltaDecoder : PixelFilterBase2
{
	/// <summary>
	/// Running decoded values of the last pixel handled; they persist between calls so consecutive
	/// row batches continue one delta chain.
	/// </summary>
	private byte previous0;
	private byte previous1;
	private byte previous2;
	private byte previous3;
	private byte previous4;
	private System.IO.MemoryStream stream;
	public DeltaDecoder(System.IO.MemoryStream stream, int width, int height, int pixelSize, Aspose.PSD.Rectangle bounds): base(stream, width, height, pixelSize, bounds)
	{
		this.stream = stream;
	}
	protected override void DecodeRows(object destination, ref int destinationIndex, System.Collections.Generic.IList<byte> data, int offset, int row, int count)
	{
		int[] pixels = (int[])destination;
		int value0 = this.previous0;
		int value1 = this.previous1;
		int value2 = this.previous2;
		int value3 = this.previous3;
		// A null stream means each pixel carries a fifth byte, read at offset + 4 and used as
		// alpha.
		if (this.stream != null)
		{
			for (int index = 0; index < count; index++)
			{
				// The byte cast wraps the sum, e.g. delta 250 on a previous value of 10 gives 4.
				value0 = (byte)(data[offset] + value0);
				value1 = (byte)(data[offset + 1] + value1);
				value2 = (byte)(data[offset + 2] + value2);
				value3 = (byte)(data[offset + 3] + value3);
				// value0 lands in the top byte and value3 in the lowest byte.
				pixels[destinationIndex++] = value0 << 24 | value1 << 16 | value2 << 8 | value3;
				offset += this.wdp;
			}
		}
		else
		{
			int alpha = this.previous4;
			for (int index = 0; index < count; index++)
			{
				value0 = (byte)(data[offset] + value0);
				value1 = (byte)(data[offset + 1] + value1);
				value2 = (byte)(data[offset + 2] + value2);
				value3 = (byte)(data[offset + 3] + value3);
				alpha = (byte)(data[offset + 4] + alpha);
				// A zero alpha writes a zero pixel and keeps the divisions below from dividing by
				// zero.
				if (alpha == 0)
				{
					pixels[destinationIndex++] = 0;
				}
				else
				{
					// e.g. value0 55, value3 0, alpha 255 gives 200 * 255 / 255 = 200; with alpha
					// 100 the result is 510, clamped to 255 below.
					int red = (255 - value0) * (255 - value3) / alpha;
					int green = (255 - value1) * (255 - value3) / alpha;
					int blue = (255 - value2) * (255 - value3) / alpha;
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
					pixels[destinationIndex++] = alpha << 24 | red << 16 | green << 8 | blue;
				}
				offset += this.wdp;
			}
			this.previous4 = (byte)alpha;
		}
		this.previous0 = (byte)value0;
		this.previous1 = (byte)value1;
		this.previous2 = (byte)value2;
		this.previous3 = (byte)value3;
	}
	/// <summary>
	/// Advances the running values over rows without writing output, so a later DecodeRows
	/// continues from the right state; with a stream the fifth value is left unchanged.
	/// </summary>
	protected override void SkipRows(System.Collections.Generic.IList<byte> data, int offset, int row, int count)
	{
		int value0 = this.previous0;
		int value1 = this.previous1;
		int value2 = this.previous2;
		int value3 = this.previous3;
		int value4 = this.previous4;
		for (int index = 0; index < count; index++)
		{
			value0 = (byte)(data[offset] + value0);
			value1 = (byte)(data[offset + 1] + value1);
			value2 = (byte)(data[offset + 2] + value2);
			value3 = (byte)(data[offset + 3] + value3);
			value4 = this.stream != null ? value4 : (byte)(data[offset + 4] + value4);
			offset += this.wdp;
		}
		this.previous0 = (byte)value0;
		this.previous1 = (byte)value1;
		this.previous2 = (byte)value2;
		this.previous3 = (byte)value3;
		this.previous4 = (byte)value4;
	}
	/// <summary>
	/// Zeroes every running value, so the next pixel decodes against 0.
	/// </summary>
	protected override void ResetState()
	{
		this.previous3 = 0;
		this.previous0 = 0;
		this.previous1 = 0;
		this.previous2 = 0;
		this.previous4 = 0;
	}
}
