using System.Globalization;

/// <summary>
/// Value key over unit and size. Changing either one through the protected setters while an
/// instance is held in a hash table breaks lookups.
/// </summary>
internal class SizedStyleKey
{
    internal static readonly CultureInfo Culture = new CultureInfo(StringDecoder.DecodeString(312674232));
    private CssUnit style;
    private float size;

    public SizedStyleKey(float value, CssUnit measurementUnits)
    {
        size = value;
        style = measurementUnits;
    }

    public CssUnit GetStyle()
    {
        return style;
    }

    protected void SetStyle(CssUnit measurementUnits)
    {
        style = measurementUnits;
    }

    public float GetSize()
    {
        return size;
    }

    protected void SetSize(float value)
    {
        size = value;
    }

    public override bool Equals(object a)
    {
        if (a == null)
            return false;

        if (ReferenceEquals(this, a))
            return true;

        SizedStyleKey b;
        if ((b = a as SizedStyleKey) == null)
            return false;

        return EqualsKey(b);
    }

    public bool EqualsKey(SizedStyleKey a)
    {
        if (a == null)
            return false;

        if ((object) this == (object) a)
            return true;

        // float.Equals treats two NaN sizes as equal, unlike ==.
        return object.Equals(a.style, style) && a.size.Equals(size);
    }

    public override int GetHashCode()
    {
        // Multiplication binds tighter than ^, so this computes (style hash * 397) XOR size hash.
        return style.GetHashCode() * 397 ^ size.GetHashCode();
    }
}
