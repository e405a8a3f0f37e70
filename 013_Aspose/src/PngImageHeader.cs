/*
 * Holds image encoding settings (color type, bit depth, filter, interlacing and quality) and fills
 * a FrameEncoder with color descriptors chosen by color type. Each constructor here first sets
 * quality 10, depth 8 and Truecolor, then copies values from another header or from Bt options.
 * The stored bit depth is clamped only when read through EffectiveBitDepth, which picks the
 * nearest depth allowed for the color type. GetPalette and CreateHeaderChunks both use that
 * clamped value.
 */
using System;

internal sealed partial class PngImageHeader : EncoderBase {
    public PngImageHeader() {
        this.quality = (WG) 10;
        this.bitDepth = 8;
        this.colorType = global::ColorType.Truecolor;
    }

    public PngImageHeader(PngImageHeader src) : base(src) {
        this.quality = (WG) 10;
        this.bitDepth = 8;
        this.colorType = global::ColorType.Truecolor;

        // These setters run after the defaults, so the values from src overwrite them; BitDepth
        // receives the clamped depth of src, not its raw stored value.
        this.Quality(src.Quality());
        this.ColorType(src.ColorType());
        this.Filter(src.Filter());
        this.Interlaced(src.Interlaced());
        wGiFd(src.wGiFd());
        this.BitDepth(src.EffectiveBitDepth());

        Td.d(src, this);
    }

    internal PngImageHeader(Bt options) {
        this.quality = (WG) 10;
        this.bitDepth = 8;
        this.colorType = global::ColorType.Truecolor;

        this.ColorType(options.hzn());
        this.Quality(options.hzm());
        base.d = options.PFiFd();
        base.v = options.ISiFd();
        this.Interlaced(options.v() == 1);
        this.Filter(options.hzt());
        this.BitDepth(options.hzu());

        if (options.iab())
            wGiFd(new xI(options.hzr(), options.hzz()));

        if (options.hzn() == global::ColorType.IndexedColor)
            wGiFd(options.hzs());

        Td.d(options, this);
    }

    public ColorType ColorType() => this.colorType;

    public void ColorType(ColorType d) => this.colorType = d;

    public bool Interlaced() => this.interlaced;

    public void Interlaced(bool d) => this.interlaced = d;

    public bt Filter() => this.filter;

    public void Filter(bt d) => this.filter = d;

    public int QualityValue() => (int) this.quality;

    /// <summary>
    /// Clamps to 0..10 before casting, so 15 becomes 10 and -3 becomes 0.
    /// </summary>
    public void QualityValue(int d) => this.quality = (WG) Math.Max(0, Math.Min(d, 10));

    public WG Quality() => this.quality;

    public void Quality(WG d) => this.quality = d;

    /// <summary>
    /// Because clamping happens on read, BitDepth may store any byte; for example, 3 with Truecolor
    /// reads back as 8.
    /// </summary>
    public byte EffectiveBitDepth() => ClampBitDepth(this.bitDepth, this.ColorType());

    public void BitDepth(byte d) => this.bitDepth = d;

    static PngImageHeader() {
        // Allowed depths for each color type, consulted by ClampBitDepth; IndexedColor shares the
        // grayscale list.
        GrayscaleDepths      = new byte[] {1, 2, 4, 8};
        GrayscaleAlphaDepths = new byte[] {8};
        TruecolorDepths      = new byte[] {8, 16};
    }

    internal override vo GetPalette() {
        vo palette = base.GetPalette();

        // Only indexed color falls back to Bo.d(EffectiveBitDepth()), and only when the base
        // returns null.
        if (this.ColorType() != global::ColorType.IndexedColor)
            return palette;

        return palette ?? Bo.d(this.EffectiveBitDepth());
    }

    internal override FrameEncoder CreateHeaderChunks() {
        FrameEncoder colormetric = new FrameEncoder();

        // Grayscale and grayscale-with-alpha always add Bo.d(8) whatever the stored depth; indexed
        // color builds its TU from the effective depth.
        switch (this.ColorType()) {
            case global::ColorType.Grayscale:
                colormetric.d(TU.dor);
                colormetric.d(Bo.d(8));
                break;
            case global::ColorType.Truecolor:
                colormetric.d(TU.Y());
                break;
            case global::ColorType.IndexedColor: {
                int[] udBitsPerSampleTagValue = new int[1];
                udBitsPerSampleTagValue[0] = this.EffectiveBitDepth();

                colormetric.d(new TU(udBitsPerSampleTagValue, ColorSpaceKind.Rgb, ColorSpaceKind.Rgb.ToString(), true));
                colormetric.d(base.wGiFd());
                break;
            }

            case global::ColorType.GrayscaleWithAlpha:
                colormetric.d(TU.M());
                colormetric.d(Bo.d(8));
                break;
            case global::ColorType.TruecolorWithAlpha:
                colormetric.d(TU.N());
                break;
            default:
                throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300498934));
        }

        return colormetric;
    }

    private static byte ClampBitDepth(byte d, ColorType v) {
        byte[] valuesAllowed;

        switch (v) {
            case global::ColorType.IndexedColor:
            case global::ColorType.Grayscale:
                valuesAllowed = GrayscaleDepths;
                break;
            case global::ColorType.GrayscaleWithAlpha:
                valuesAllowed = GrayscaleAlphaDepths;
                break;
            case global::ColorType.Truecolor:
            case global::ColorType.TruecolorWithAlpha:
                valuesAllowed = TruecolorDepths;
                break;
            // A color type outside the five handled here throws before any clamping happens.
            default:
                throw new
                    ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300547287), string.Format(ResourceDecoder.GetString(-1300547294), v));
        }

        // An exact match returns unchanged, and a single-entry list returns its only entry.
        if (Array.IndexOf(valuesAllowed, d) >= 0)
            return d;

        if (valuesAllowed.Length == 1)
            return valuesAllowed[0];

        // The nearest allowed value wins, and ties go to the larger value. Depth 3 among {1, 2, 4,
        // 8} is 1 away from both 2 and 4, so 4 is chosen; 12 among {8, 16} ties and gives 16.
        byte nearestValue    = valuesAllowed[0];
        int  nearestDistance = Math.Abs(d - nearestValue);
        foreach (var t in valuesAllowed) {
            int currentDistance = Math.Abs(d - t);
            if (currentDistance < nearestDistance || (currentDistance == nearestDistance && t > nearestValue)) {
                nearestDistance = currentDistance;
                nearestValue    = t;
            }
        }

        return nearestValue;
    }
}
