/// <summary>
/// Supplies header and footer style rules. The header gets one rule with Value2.TextSymbol058 and
/// then calls AttributeWriterBase.bjxg with false. The footer gets a CssLength rule, 18 pt when
/// useFixedSize is set and 1.5 em otherwise, followed by a rule with Value2.TextSymbol022.
/// </summary>
internal sealed class HeaderFooterAttributeWriter : AttributeWriterBase
{
    private readonly bool useFixedSize;

    internal HeaderFooterAttributeWriter(bool useFixedSize)
    {
        this.useFixedSize = useFixedSize;
    }

    protected override void ApplyHeaderStyle(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.crqa((PropertyValue)new RuleEntry(StringTable.cgza(1247615198), (Value2)Value2.TextSymbol058));
        AttributeWriterBase.bjxg(tree, builder, false);
    }

    protected override void ApplyFooterStyle(IEditableNameTree tree, AttributeBuilder builder)
    {
        Value2 size = !this.useFixedSize ? (Value2)new CssLength(1.5, LengthUnit.Em) : (Value2)new CssLength(18.0, LengthUnit.Point);
        builder.crqa((PropertyValue)new RuleEntry(StringTable.cgza(1247103544), size));
        builder.crqa((PropertyValue)new RuleEntry(StringTable.cgza(1247207591), (Value2)Value2.TextSymbol022));
    }
}
