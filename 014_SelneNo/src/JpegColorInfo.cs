/// <summary>
/// Reads a list-valued style value by position. The first two entries become the stroke and outline
/// lengths, and the third and fourth supply a fill length or a tint colour. Reading stops at a
/// fixed sentinel value, which sets isTerminated. Create is the only way to build an instance, and
/// fields that are never reached stay null or without a value.
/// </summary>
internal sealed class JpegColorInfo : ValueNodeBase
{
    private readonly SizedStyleKey fillPaint;

    private readonly System.Nullable<System.Drawing.Color> tintColor;

    private readonly SizedStyleKey strokePaint;

    private readonly bool isTerminated;

    private readonly SizedStyleKey outlinePaint;

    private JpegColorInfo(ValueBase value)
        : base(value)
    {
        int index = 0;
        // The cast throws InvalidCastException when the node is not an OptionList.
        System.Collections.Generic.IEnumerator<ValueBase> enumerator = ((OptionList)GetNode()).GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                // Compared by reference; the sentinel itself is not stored and nothing after it is
                // read.
                if (object.ReferenceEquals(enumerator.Current, ValueCatalog.StandardProperties.bvjh))
                {
                    isTerminated = true;
                    break;
                }
                switch (index)
                {
                    case 0:
                        strokePaint = CssLength.FromCssValueOrKeyword(enumerator.Current);
                        break;
                    case 1:
                        outlinePaint = CssLength.FromCssValueOrKeyword(enumerator.Current);
                        break;
                    case 2:
                        // At position 2 a length or unit value becomes the fill and anything else
                        // is taken as a colour; for example, [a, b, colour] sets only the tint,
                        // while [a, b, length, colour] sets both the fill and the tint.
                        if (enumerator.Current is LengthValue || enumerator.Current is UnitValue)
                        {
                            fillPaint = CssLength.FromCssValueOrKeyword(enumerator.Current);
                            break;
                        }
                        tintColor = new System.Nullable<System.Drawing.Color>(((LineStyleBase)enumerator.Current).GetOptions().cqyo());
                        break;
                    case 3:
                        tintColor = new System.Nullable<System.Drawing.Color>(((LineStyleBase)enumerator.Current).GetOptions().cqyo());
                        break;
                }
                // Entries past the fourth still advance the index but match no case, so they are
                // ignored.
                index++;
            }
        }
        finally
        {
            enumerator?.Dispose();
        }
    }

    internal static JpegColorInfo Create(ValueBase value)
    {
        return new JpegColorInfo(value);
    }

    public bool GetIsTerminated()
    {
        return isTerminated;
    }

    public System.Nullable<System.Drawing.Color> GetTintColor()
    {
        return tintColor;
    }

    public SizedStyleKey GetFillPaint()
    {
        return fillPaint;
    }

    public SizedStyleKey GetOutlinePaint()
    {
        return outlinePaint;
    }

    public SizedStyleKey GetStrokePaint()
    {
        return strokePaint;
    }
}
