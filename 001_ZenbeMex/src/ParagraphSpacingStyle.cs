/// <summary>
/// A style rule that adds named attributes to a RuleSink. On open it adds one fixed attribute and
/// then calls the inherited cbqd with false. In the body it adds a size attribute followed by one
/// more fixed attribute. The size is a flat 24 percent when the rule is built with
/// useElementMargins true; otherwise ComputeSize picks an em size from how many ancestors carry one
/// of four looked-up names.
/// </summary>
sealed class ParagraphSpacingStyle : RuleBase
{
    internal ParagraphSpacingStyle(bool useElementMargins)
    {
        mUseElementMargins = useElementMargins;
    }

    protected override void ApplyOpen(IStyledNode2 header, RuleSink state)
    {
        state.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        cbqd(header, state, false);
    }

    protected override void ApplyBody(IStyledNode2 header, RuleSink state)
    {
        CssNumber magnification = mUseElementMargins
            ? new CssNumber(24d, LengthUnit.Percent)
            : ComputeSize(header);

        state.afsm(new NamedAttribute(StringTable2.Lookup(-2076936242), magnification));
        state.afsm(new NamedAttribute(StringTable2.Lookup(-2076939850), ValueKind3.cjds));
    }

    private static CssNumber ComputeSize(IStyledNode2 header)
    {
        const int maxShapesCount = 5;
        var shapesCount = 0;

        // Walks up from the header's parent, stopping at the root or after five matches. Five
        // matches already reach the default case, so deeper nesting cannot change the result.
        for (var current = ((INode2)header).Parent2();
                current != null && shapesCount < maxShapesCount;
                current = current.Parent2())
        {
            if (current.GetName() == StringTable2.Lookup(-2076432889) ||
                current.GetName() == StringTable2.Lookup(-2076432847) ||
                current.GetName() == StringTable2.Lookup(-2076432673) ||
                current.GetName() == StringTable2.Lookup(-2076890855))
            {
                shapesCount++;
            }
        }

        CssNumber result;
        // Each matching ancestor shrinks the size: none gives 2em, two give 1.17em, and five give
        // 0.67em.
        switch (shapesCount)
        {
            case 0:
                result = new CssNumber(2.0, LengthUnit.Em);
                break;
            case 1:
                result = new CssNumber(1.5, LengthUnit.Em);
                break;
            case 2:
                result = new CssNumber(1.17, LengthUnit.Em);
                break;
            case 3:
                result = new CssNumber(1.0, LengthUnit.Em);
                break;
            case 4:
                result = new CssNumber(0.83, LengthUnit.Em);
                break;
            default:
                result = new CssNumber(0.67, LengthUnit.Em);
                break;
        }
        return result;
    }

    private readonly bool mUseElementMargins;
}
