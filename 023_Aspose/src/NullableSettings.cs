/// <summary>
/// Holds four optional values, an int, a FloatRectangle and two Color2, each null until set and
/// each behind a plain get/set pair. Because Nullable only wraps value types, every getter and
/// setter copies the value itself.
/// </summary>
internal sealed class NullableSettings
{
    private int? optionalInt;
    private FloatRectangle? optionalQu;
    private Color2? firstPq;
    private Color2? secondPq;

    public NullableSettings()
    {
    }

    public int? GetOptionalInt()
    {
        return this.optionalInt;
    }

    public void SetOptionalInt(int? value)
    {
        this.optionalInt = value;
    }

    public FloatRectangle? GetOptionalQu()
    {
        return this.optionalQu;
    }

    public void SetOptionalQu(FloatRectangle? value)
    {
        this.optionalQu = value;
    }

    public Color2? GetFirstPq()
    {
        return this.firstPq;
    }

    public void SetFirstPq(Color2? value)
    {
        this.firstPq = value;
    }

    public Color2? GetSecondPq()
    {
        return this.secondPq;
    }

    public void SetSecondPq(Color2? value)
    {
        this.secondPq = value;
    }

    /// <summary>
    /// Copies each field through the setters. A later setter call on either instance therefore
    /// never changes the other, and null fields stay null in the copy.
    /// </summary>
    internal NullableSettings Clone()
    {
        NullableSettings copy = new NullableSettings();
        copy.SetOptionalInt(this.GetOptionalInt());
        copy.SetOptionalQu(this.GetOptionalQu());
        copy.SetFirstPq(this.GetFirstPq());
        copy.SetSecondPq(this.GetSecondPq());
        return copy;
    }
}
