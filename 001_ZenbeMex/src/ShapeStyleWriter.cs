/*
 * Supplies two rule sets to AttributeWriterBase. The default style adds one fixed rule and then
 * calls bjxg with false. The property set adds a size rule and a fixed TextSymbol022 rule. The
 * constructor flag only chooses the size: 13.5 in ean units or 1.17 in eap units.
 */
using ZenbeMex;

internal sealed class ShapeStyleWriter : AttributeWriterBase
{
    private readonly bool useFixedUnits;

    internal ShapeStyleWriter(bool fixedUnits)
    {
        useFixedUnits = fixedUnits;
    }

    protected override void WriteDefaultStyle(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.crqa(new RuleEntry(StringTable.cgza(1247615198), Value2.TextSymbol058));
        bjxg(tree, builder, false);
    }

    protected override void WriteStyleProperties(IEditableNameTree tree, AttributeBuilder builder)
    {
        Value2 size = useFixedUnits ? new CssLength(13.5, LengthUnit.ean) : new CssLength(1.17, LengthUnit.eap);
        builder.crqa(new RuleEntry(StringTable.cgza(1247103544), size));
        builder.crqa(new RuleEntry(StringTable.cgza(1247207591), Value2.TextSymbol022));
    }
}
