/// <summary>
/// Builds eight 256-entry segments of RGB-to-YCbCr coefficients in 16.16 fixed point, so a
/// conversion can add table lookups instead of multiplying.
/// </summary>
internal abstract class YCbCrLookupBase : PixelConverterBase
{
	protected int[] colorTable;

	protected YCbCrLookupBase()
	{
	}

	protected override void InitializeFormat()
	{
		this.colorTable = new int[2048];
		for (int i = 0; i <= 255; i++)
		{
			this.colorTable[i] = YCbCrLookupBase.ToFixedPoint(0.299) * i;
			this.colorTable[i + 256] = YCbCrLookupBase.ToFixedPoint(0.587) * i;
			this.colorTable[i + 512] = YCbCrLookupBase.ToFixedPoint(0.114) * i + 32768;
			this.colorTable[i + 768] = -YCbCrLookupBase.ToFixedPoint(0.16874) * i;
			this.colorTable[i + 1024] = -YCbCrLookupBase.ToFixedPoint(0.33126) * i;
			// 32768 is one half in 16.16 and rounds the sum. The Cb segment also adds 8388608,
			// which is 128 shifted left 16, to center chroma; it subtracts 1 as well.
			this.colorTable[i + 1280] = YCbCrLookupBase.ToFixedPoint(0.5) * i + 8388608 + 32768 - 1;
			this.colorTable[i + 1536] = -YCbCrLookupBase.ToFixedPoint(0.41869) * i;
			this.colorTable[i + 1792] = -YCbCrLookupBase.ToFixedPoint(0.08131) * i;
		}
	}

	private static int ToFixedPoint(double value)
	{
		return (int)(value * 65536.0 + 0.5);
	}
}
