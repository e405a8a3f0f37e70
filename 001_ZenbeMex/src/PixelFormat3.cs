/// <summary>
/// A fixed set of six named formats, each pairing a name with a BlockLayoutInfo that supplies its
/// dimensions. In the shown code, only the static fields call the private constructor, so these six
/// are the only instances. Block width comes from the layout's total length and block height from
/// its data offset. Bits per pixel is the layout's flag-bit count times eight, so a flag count of 3
/// gives 24.
/// </summary>
internal sealed class PixelFormat3 : xe, ICipherParameters
{
    private readonly string name;
    private readonly BlockLayoutInfo encoder;

    private PixelFormat3(string name, BlockLayoutInfo encoder) {
        this.name = name;
        this.encoder = encoder;
    }

    public static readonly PixelFormat3 Variant1 = new PixelFormat3(StringTable2.Lookup(-2077811653), new tlb());
    public static readonly PixelFormat3 Variant2 = new PixelFormat3(StringTable2.Lookup(-2077811666), new WordSpec());
    public static readonly PixelFormat3 Variant3 = new PixelFormat3(StringTable2.Lookup(-2077811631), new otp());
    public static readonly PixelFormat3 Variant4 = new PixelFormat3(StringTable2.Lookup(-2077811644), new DefaultPageSetup());
    public static readonly PixelFormat3 Variant5 = new PixelFormat3(StringTable2.Lookup(-2077811602), new ecu());
    public static readonly PixelFormat3 Variant6 = new PixelFormat3(StringTable2.Lookup(-2077811556), new GridLayoutProvider());

    public string GetName() {
        return this.name;
    }

    internal BlockLayoutInfo GetEncoder() {
        return this.encoder;
    }

    internal int GetBlockWidth() {
        return this.GetEncoder().GetTotalLength();
    }

    internal int GetBlockHeight() {
        return this.GetEncoder().GetDataOffset();
    }

    public int GetBitsPerPixel() {
        return this.GetEncoder().GetFlagBits() * 8;
    }
}
