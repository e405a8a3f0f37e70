/// <summary>
/// A style rule that builds one fixed set of attributes at construction. It hands that same set to
/// the sink each time it is applied, and it never reads the node argument.
/// </summary>
internal sealed class DefaultShapeStyle3 : RuleBase
{
    private readonly PropertyBag5 styles;

    internal DefaultShapeStyle3(bool useFixedSize)
    {
        RuleSink val = new RuleSink();
        // This attribute is added in both cases. The flag then chooses between 36 pt for two
        // attributes plus 5 pt for two more, or 40 percent for the same first two attributes only.
        val.afsj(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
        if (useFixedSize)
        {
            ValueKind3 x = new CssNumber(36.0, LengthUnit.Point);
            val.afsj(new NamedAttribute(StringTable2.Lookup(-2076441935), x));
            val.afsj(new NamedAttribute(StringTable2.Lookup(-2076441900), x));
            ValueKind3 y = new CssNumber(5.0, LengthUnit.Point);
            val.afsj(new NamedAttribute(StringTable2.Lookup(-2076441875), y));
            val.afsj(new NamedAttribute(StringTable2.Lookup(-2076441316), y));
        }
        else
        {
            ValueKind3 at = new CssNumber(40.0, LengthUnit.Percent);
            val.afsj(new NamedAttribute(StringTable2.Lookup(-2076441935), at));
            val.afsj(new NamedAttribute(StringTable2.Lookup(-2076441900), at));
        }
        styles = val.afsl();
    }

    protected override void ApplyStyles(IStyledNode2 node, RuleSink sink)
    {
        sink.afsk((System.Collections.Generic.IEnumerable<PropertyItem2>)styles);
    }
}
