/// <summary>
/// Keeps a resolution number (32 unless set), a ColorModel2 value and a BitmapHeaderBase, and
/// builds a pixel format from them. The default constructor passes a 96 by 96 Resolution to the
/// tGiFd overload that takes one, and the copy constructor copies base state, then each field
/// through its setter. tGiFd puts its own PixelFormat2 in a new CallContext ahead of what the base
/// tGiFd returns.
/// </summary>
internal sealed class BitmapOptions : DirectoryBase
{
    private int resolution = 32;
    private ColorModel2 bitfields = ColorModel2.Bitfields;
    private BitmapHeaderBase colorTable;

    public BitmapOptions()
    {
        tGiFd(new Resolution(96d, 96d));
    }

    public BitmapOptions(BitmapOptions other) : base(other)
    {
        SetResolution(other.GetResolution());
        SetBitfields(other.GetBitfields());
        SetColorTable(other.GetColorTable());
    }

    public int GetResolution()
    {
        return resolution;
    }

    public void SetResolution(int value)
    {
        resolution = value;
    }

    public ColorModel2 GetBitfields()
    {
        return bitfields;
    }

    public void SetBitfields(ColorModel2 value)
    {
        bitfields = value;
    }

    internal BitmapHeaderBase GetColorTable()
    {
        return colorTable;
    }

    internal void SetColorTable(BitmapHeaderBase value)
    {
        colorTable = value;
    }

    internal override CallContext tGiFd()
    {
        // Rounds the resolution up to whole bytes and splits it evenly by integer division: 32
        // gives four 8s, 20 gives three 6s, and 0 gives an empty array.
        int byteCount = (GetResolution() + 7) / 8;
        int[] bits = new int[byteCount];
        for (int i = 0; i < byteCount; i++)
        {
            bits[i] = GetResolution() / byteCount;
        }

        ColorSpace3 colorSpace = ColorSpace3.Bgr;
        if (GetResolution() < 4)
        {
            colorSpace = ColorSpace3.Grayscale;
        }

        CallContext context = new CallContext();
        context.d(new PixelFormat2(bits, colorSpace, null, false));
        context.d(base.tGiFd());
        return context;
    }
}
