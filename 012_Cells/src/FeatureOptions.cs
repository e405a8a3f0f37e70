/// <summary>
/// A picture-category settings object built on LayoutSettings2; construction sets ydw to 0x7fff.
/// Quality and Threshold are get/set pairs over settings fields yec and yee, and each setter
/// reports its PropertyId through bhxb. Refresh acts only when bhww is set: it sets bhwy and yed,
/// converts bhww's width in points and albx() through UnitConverter3.mtc into bhwz, and sets bhwx.
/// GetFlagValue maps each listed PropertyId to one bit, from bit 0 for Left to bit 16 for Locked,
/// skipping bit 8. For example, Quality gives 4096; unlisted ids give 0.
/// </summary>
internal sealed class FeatureOptions : LayoutSettings2
{
    internal FeatureOptions(CellData data) : base(data)
    {
        base.GetSettings().ydw = 0x7fff;
    }

    public override ValueKind7 Category
    {
        get
        {
            return ValueKind7.Picture;
        }
    }

    internal override void Refresh()
    {
        if (base.bhww != null)
        {
            base.bhwy = 0x808;
            base.GetSettings().yed = 3;
            base.bhwz.bgom = UnitConverter3.mtc(base.bhww.GetWidthPoints());
            base.bhwz.bgon = UnitConverter3.mtc(base.bhww.albx());
            base.bhwx = StatusCodes.axph;
        }
    }

    public int Quality()
    {
        return base.GetSettings().yec;
    }

    public void Quality(int value)
    {
        base.GetSettings().yec = value;
        base.bhxb(PropertyId.Quality);
    }

    internal int Threshold()
    {
        return base.GetSettings().yee;
    }

    internal void Threshold(int value)
    {
        base.GetSettings().yee = value;
        base.bhxb(PropertyId.Threshold);
    }

    internal override int GetFlagValue(PropertyId id)
    {
        switch (id)
        {
            case PropertyId.Left:
                return 1 << 0;

            case PropertyId.Top:
                return 1 << 1;

            case PropertyId.ZOrder:
                return 1 << 2;

            case PropertyId.Visible:
                return 1 << 3;

            case PropertyId.Width:
                return 1 << 4;

            case PropertyId.Brightness:
                return 1 << 5;

            case PropertyId.Contrast:
                return 1 << 6;

            case PropertyId.Gamma:
                return 1 << 7;

            case PropertyId.Sharpness:
                return 1 << 9;

            case PropertyId.Saturation:
                return 1 << 10;

            case PropertyId.Hue:
                return 1 << 11;

            case PropertyId.Quality:
                return 1 << 12;

            case PropertyId.Transparency:
                return 1 << 13;

            case PropertyId.Threshold:
                return 1 << 14;

            case PropertyId.Compression:
                return 1 << 15;

            case PropertyId.Locked:
                return 1 << 16;
        }
        return 0;
    }
}
