/// <summary>
/// Splits a sample between two adjacent rows using a y with 16 fractional bits: after half a row is
/// added, y &gt;&gt; 16 picks the row and bits 8 to 15 give a fraction f. The row gets weight f and
/// row - 1 gets 255 - f, and each is sent to mU2iFd as one run. ComputeTileOffset maps the weights
/// through FilterTable.n and covers one pixel, while ComputeTileByteCount covers end - start
/// pixels. Zero weights are skipped, and both methods return the input y.
/// </summary>
internal sealed class SampleFilter : TileSource4
{
	public override int ComputeTileOffset(int x, int y, int step, int level)
	{
		short[] run = new short[2];
		byte[] coverage = new byte[1];
		run[0] = 1;
		run[1] = 0;
		y = y + 32768;
		int row = y >> 16;
		byte fraction = (byte)(y >> 8);
		uint value = (uint)FilterTable.n(fraction, level);

		if (value != 0)
		{
			coverage[0] = (byte)value;
			this.d().mU2iFd(x, row, coverage, run);
		}

		value = (uint)FilterTable.n(255 - fraction, level);

		if (value != 0)
		{
			coverage[0] = (byte)value;
			this.d().mU2iFd(x, row - 1, coverage, run);
		}

		return y - 32768;
	}

	public override int ComputeTileByteCount(int start, int end, int y, int level)
	{
		uint value;
		int width = end - start;
		short[] run = new short[2];
		byte[] coverage = new byte[1];
		run[0] = (short)width;
		run[1] = 0;
		y = y + 32768;
		int row = y >> 16;
		value = (byte)(y >> 8);

		if (value != 0)
		{
			coverage[0] = (byte)value;
			this.d().mU2iFd(start, row, coverage, run);
		}

		value = (byte)(255 - value);

		if (value != 0)
		{
			coverage[0] = (byte)value;
			this.d().mU2iFd(start, row - 1, coverage, run);
		}

		return y - 32768;
	}
}
