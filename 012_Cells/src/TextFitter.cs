/// <summary>
/// Measures how much text fits in the space returned by the subclass's GetAvailable, using two
/// FontMeasure2 objects that are created on first use. UsesPrimary picks the measure, and the
/// subclasses supply InitPrimary and InitSecondary. When affectsStringWidth is false, the available
/// space is multiplied by PrimaryScale before text widths are subtracted. Fit counts are the
/// remaining space divided by a unit width, truncated toward zero.
/// </summary>
internal abstract class TextFitter : TextMeasureBase
{
    /// <summary>
    /// True means GetAvailable is used as it is; false means it is multiplied by PrimaryScale
    /// first.
    /// </summary>
    private readonly bool affectsStringWidth;
    protected FontMeasure2 Primary;
    protected FontMeasure2 Secondary;
    protected double PrimaryScale;
    protected double SecondaryScale;

    protected abstract void InitSecondary();

    protected abstract void InitPrimary();

    public abstract double GetAvailable();

    protected abstract bool UsesPrimary();

    internal TextFitter(bool affectStrWidth)
    {
        affectsStringWidth = affectStrWidth;
    }

    protected void UpdatePrimaryScale()
    {
        // The scales come from kus applied to the current measure object.
        PrimaryScale = kus(Primary);
    }

    protected void UpdateSecondaryScale()
    {
        SecondaryScale = kus(Secondary);
    }

    public double MeasureLength(string text)
    {
        if (UsesPrimary())
        {
            if (Primary == null)
            {
                InitPrimary();
            }

            return Primary.apao(text);
        }

        if (Secondary == null)
        {
            InitSecondary();
        }

        return Secondary.apao(text);
    }

    public override int CountFittingChar(string prefix, char suffix)
    {
        var measure = GetMeasure();
        double num = measure.apao(suffix);
        // A zero or negative suffix width returns 0 instead of dividing by it.
        if (num <= 0)
            return 0;

        if (string.IsNullOrEmpty(prefix))
        {
            // Example: available 100, PrimaryScale 2 and a suffix width of 15 give 200 / 15 = 13;
            // a prefix 50 wide gives (200 − 50) / 15 = 10.
            return (int)((affectsStringWidth ? GetAvailable() : GetAvailable() * PrimaryScale) / num);
        }

        return (int)(((affectsStringWidth ? GetAvailable() : GetAvailable() * PrimaryScale) - measure.apao(prefix)) / num);
    }

    public override int CountFittingString(string prefix, string suffix)
    {
        var measure = GetMeasure();
        double num = measure.apao(suffix);
        if (num <= 0)
            return 0;

        if (string.IsNullOrEmpty(prefix))
        {
            return (int)((affectsStringWidth ? GetAvailable() : GetAvailable() * PrimaryScale) / num);
        }

        return (int)(((affectsStringWidth ? GetAvailable() : GetAvailable() * PrimaryScale) - measure.apao(prefix)) / num);
    }

    public override bool Fits(string str)
    {
        // An empty string always fits, and otherwise the space must be strictly larger than the
        // measured width.
        if (string.IsNullOrEmpty(str))
            return true;

        var measure = GetMeasure();
        return (affectsStringWidth ? GetAvailable() : GetAvailable() * PrimaryScale) > measure.apao(str);
    }

    public override int CountFittingChars(char[] charSet)
    {
        var measure = GetMeasure();
        double available = affectsStringWidth ? GetAvailable() : GetAvailable() * PrimaryScale;
        return measure.apao(available, charSet, false, false, 1.0);
    }

    protected override int ComputeFitCount(string strSrc)
    {
        if (UsesPrimary())
        {
            // An empty source with unscaled width returns the raw available space without creating
            // a measure.
            if (string.IsNullOrEmpty(strSrc) && !affectsStringWidth)
                return (int)GetAvailable();

            if (Primary == null)
                InitPrimary();

            if (PrimaryScale <= 0)
                return 0;

            if (affectsStringWidth)
            {
                return (int)((string.IsNullOrEmpty(strSrc) ? GetAvailable() : GetAvailable() - Primary.apao(strSrc)) / PrimaryScale);
            }

            // Only the measured width is divided by PrimaryScale here; for example, available 100,
            // width 30 and scale 2 give 100 − 15 = 85.
            return (int)(GetAvailable() - Primary.apao(strSrc) / PrimaryScale);
        }

        if (Secondary == null)
            InitSecondary();

        if (SecondaryScale <= 0)
            return 0;

        if (affectsStringWidth)
        {
            return (int)((string.IsNullOrEmpty(strSrc) ? GetAvailable() : GetAvailable() - Secondary.apao(strSrc)) / SecondaryScale);
        }

        if (Primary == null)
            InitPrimary();

        if (string.IsNullOrEmpty(strSrc))
            return (int)(GetAvailable() * PrimaryScale / SecondaryScale);

        // Example: available 100, PrimaryScale 2, SecondaryScale 4 and width 40 give (200 − 40) /
        // 4 = 40.
        return (int)((GetAvailable() * PrimaryScale - Secondary.apao(strSrc)) / SecondaryScale);
    }

    private FontMeasure2 GetMeasure()
    {
        if (UsesPrimary())
        {
            if (Primary == null)
                InitPrimary();

            return Primary;
        }

        if (Secondary == null)
            InitSecondary();

        // When the secondary measure is used with unscaled width, Primary is initialised as well,
        // because callers multiply by PrimaryScale.
        if (!affectsStringWidth && Primary == null)
            InitPrimary();

        return Secondary;
    }
}
