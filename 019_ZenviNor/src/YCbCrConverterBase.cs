/// <summary>
/// Holds fixed-point YCbCr-to-RGB lookup tables shared by all pixel row writers of this kind, built
/// once by the static constructor; OnConfigured gives each instance its own byte table.
/// </summary>
internal abstract class YCbCrConverterBase : PixelRowWriter
{
	#region Fields

    protected PixelBuffer4 PaletteLookup;
    protected static int[] cbToBlue;
    protected static int[] cbToGreen;
    protected static int[] crToGreen;
    protected static int[] crToRed;
	#endregion

	#region Constructors

    static YCbCrConverterBase()
    {
        InitializeTables();
    }
	#endregion

	#region Methods

    protected override void OnConfigured()
    {
        this.PaletteLookup = TableFactory.CreateByteTable();
    }

    private static void InitializeTables()
    {
        crToRed = new int[256];
        cbToBlue = new int[256];
        crToGreen = new int[256];
        cbToGreen = new int[256];

        int i;
        for (i = 0; i < 256; i++)
        {
            // Each entry is the coefficient times (i - 128) in 16.16 fixed point, rounded by
            // adding half before the shift: ToFix(1.402) = 91881, so crToRed[255] = (91881 * 127 +
            // 32768) >> 16 = 178.
            crToRed[i] = (ToFix(1.402) * (i - 128) + (1 << 15)) >> 16;
            cbToBlue[i] = (ToFix(1.772) * (i - 128) + (1 << 15)) >> 16;
            // Green entries stay unshifted in 16.16 form, and only cbToGreen carries the rounding
            // half.
            crToGreen[i] = -ToFix(0.71414) * (i - 128);
            cbToGreen[i] = -ToFix(0.34414) * (i - 128) + (1 << 15);
        }
    }

    private static int ToFix(double value)
    {
        double x = value;
        const int shift = 16;
        const double half = 0.5;
        int ret = (int)(x * (1L << shift) + half);
        return ret;
    }
	#endregion
}
