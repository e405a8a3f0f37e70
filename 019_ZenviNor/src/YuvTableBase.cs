/// <summary>
/// Fills a 2048-entry table in eight 256-entry blocks of i times a JPEG RGB-to-YCbCr weight in
/// 16.16 fixed point (0.299 gives 19595). The third block adds 32768 for rounding, and the sixth
/// adds 128 &lt;&lt; 16 plus 32767 as the chroma offset.
/// </summary>
internal abstract class YuvTableBase : PixelRowWriter
{
	protected override void OnConfigured()
	{
		this.yuvTable = new int[2048];
		for (int i = 0; i <= 255; i++)
		{
			this.yuvTable[i] = YuvTableBase.ToFixedPoint(0.299) * i;
			this.yuvTable[i + 256] = YuvTableBase.ToFixedPoint(0.587) * i;
			this.yuvTable[i + 512] = YuvTableBase.ToFixedPoint(0.114) * i + 32768;
			this.yuvTable[i + 768] = -YuvTableBase.ToFixedPoint(0.16874) * i;
			this.yuvTable[i + 1024] = -YuvTableBase.ToFixedPoint(0.33126) * i;
			this.yuvTable[i + 1280] = YuvTableBase.ToFixedPoint(0.5) * i + 8388608 + 32768 - 1;
			this.yuvTable[i + 1536] = -YuvTableBase.ToFixedPoint(0.41869) * i;
			this.yuvTable[i + 1792] = -YuvTableBase.ToFixedPoint(0.08131) * i;
		}
	}

	private static int ToFixedPoint(double value)
	{
		return (int)(value * 65536.0 + 0.5);
	}

	protected int[] yuvTable;
}
