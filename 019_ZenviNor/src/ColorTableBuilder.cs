/// <summary>
/// Precomputes a 2048-entry table of eight 256-entry blocks, each holding one fixed-point
/// coefficient multiplied by every byte value 0 to 255, some with constant offsets added.
/// </summary>
internal abstract class ColorTableBuilder : PixelFormatConverter
{
	protected int[] table;

	// Fills the lookup table
	protected override void OnInitialized()
	{
		table = new int[2048];
		for (int i = 0; i <= 255; i++)
		{
			this.table[i] = ToFixed(0.299) * i;
			this.table[i + 256] = ToFixed(0.587) * i;
			this.table[i + 512] = ToFixed(0.114) * i + 32768;
			this.table[i + 768] = -ToFixed(0.16874) * i;
			this.table[i + 1024] = -ToFixed(0.33126) * i;
			this.table[i + 1280] = ToFixed(0.5) * i + 8388608 + 32768 - 1;
			this.table[i + 1536] = -ToFixed(0.41869) * i;
			this.table[i + 1792] = -ToFixed(0.08131) * i;
		}
	}

	private static int ToFixed(double value)
	{
		// Scales by 65536 and rounds to nearest, so 0.5 becomes 32768.
		return (int)(value * 65536.0 + 0.5);
	}
}
