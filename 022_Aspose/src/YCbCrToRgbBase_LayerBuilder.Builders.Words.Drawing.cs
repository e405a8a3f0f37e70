/// <summary>
/// The static constructor fills four 256-entry tables indexed by a chroma byte, where index i
/// stands for i − 128. Red and blue entries are rounded and shifted to plain integers, e.g. index
/// 255 gives CrToRed 178. The green entries stay at 65536 scale, and only CbToGreen adds the
/// rounding term 32768. InitializeFormat takes Encoder from gnh.alrm().
/// </summary>
internal abstract class YCbCrToRgbBase : PixelConverterBase
{
    protected DecodeTable Encoder;

    protected static int[] CbToBlue;
    protected static int[] CbToGreen;
    protected static int[] CrToGreen;
    protected static int[] CrToRed;

    static YCbCrToRgbBase()
    {
        BuildTables();
    }

    protected YCbCrToRgbBase()
    {
    }

    protected override void InitializeFormat()
    {
        Encoder = gnh.alrm();
    }

    private static void BuildTables()
    {
        CrToRed = new int[256];
        CbToBlue = new int[256];
        CrToGreen = new int[256];
        CbToGreen = new int[256];
        int i = 0;
        int value = -128;
        while (i < 256)
        {
            CrToRed[i] = ToFixed(1.402) * value + 32768 >> 16;
            CbToBlue[i] = ToFixed(1.772) * value + 32768 >> 16;
            CrToGreen[i] = -ToFixed(0.71414) * value;
            CbToGreen[i] = -ToFixed(0.34414) * value + 32768;
            i++;
            value++;
        }
    }

    private static int ToFixed(double factor)
    {
        return (int)(factor * 65536 + 0.5);
    }
}
