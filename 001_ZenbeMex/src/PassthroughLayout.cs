/// <summary>
/// A ColumnMatcher whose fragment factory always returns null with zero length. Its sequence
/// factory builds a SequenceLayout only when every argument is one of four ColorKind2 values. A
/// single other value makes it return null, while an empty argument list still yields a layout.
/// </summary>
internal sealed class PassthroughLayout : ColumnMatcher
{
    internal PassthroughLayout()
        : base(jqq.cgza(1247612791), false, null)
    {
    }

    internal override PropertyEntry CreateFragment(ArgumentList arguments, int index, bool firstFlag, bool secondFlag, out int length)
    {
        length = 0;
        return null;
    }

    protected override AttributeValue2 CreateSequence(ArgumentList arguments, bool flag)
    {
        foreach (ColorKind2 item in arguments)
        {
            if (!IsSupported(item))
            {
                return null;
            }
        }
        return new SequenceLayout(arguments);
    }

    private static bool IsSupported(ColorKind2 kind)
    {
        return kind.eztq(new ColorKind2[] { ColorKind2.ezlr, ColorKind2.eztd, ColorKind2.ezte, ColorKind2.eztf });
    }
}
