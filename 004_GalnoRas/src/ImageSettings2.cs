/*
 * Holds five image settings: locked, hidden, width, mode and source. The width and source setters
 * check their input before storing it. IsDefault reports whether every setting still equals its
 * starting value.
 */
using System;
using System.ComponentModel;

internal sealed class ImageSettings2
{
    /// <summary>
    /// A single shared 10 pt length serves as both the starting width and the reference that
    /// IsDefault compares against.
    /// </summary>
    private static readonly CssLength2 DefaultWidth = CssLength2.Create(10, CssLength2.Unit.Pt);

    private TextTransform source;
    private bool locked;
    private bool hidden;
    private CssLength2 width = DefaultWidth;
    private QuoteType2 mode = QuoteType2.DoubleQuote;

    internal ImageSettings2()
    {
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public QuoteType2 Mode()
    {
        return mode;
    }

    public void SetMode(QuoteType2 value)
    {
        mode = value;
    }

    public CssLength2 Width()
    {
        return width;
    }

    public void SetWidth(CssLength2 value)
    {
        // A non-zero length with no unit is rejected, but a unitless zero passes.
        if (value.IsUnitlessNonZero())
            throw new ArgumentOutOfRangeException("value", value.GetValue(), "Length value cannot be unitless, if it is non-zero");
        width = value;
    }

    public TextTransform Source()
    {
        return source;
    }

    public void SetSource(TextTransform value)
    {
        // Enum.IsDefined rejects integers cast to TextTransform that match no declared member.
        if (!Enum.IsDefined(value.GetType(), value))
            throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
        source = value;
    }

    public bool IsDefault()
    {
        // IsDefault fails fast on any changed width, lock or hidden flag before it checks mode and
        // source.
        if (!(width == DefaultWidth) || IsLocked() || IsHidden())
            return false;
        return mode == QuoteType2.DoubleQuote && source == TextTransform.Original;
    }
}
