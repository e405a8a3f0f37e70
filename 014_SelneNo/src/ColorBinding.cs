/*
 * Builds a color binding from a parsed value pair. The pair's first element supplies the
 * BoundsValue that produces the color, and an optional second element becomes a CssLength
 * override.
 */
using System.Drawing;
using SelneNo.Shapes;

internal sealed class ColorBinding : ValueNodeBase
{
    private BoundsValue colorValue;
    private CssLength overrideLength;


    private ColorBinding(ValueBase baseRecord)
            : base(baseRecord)
    {
        var record = ((KilPair)baseRecord).__n12fffca6a1dd0c9c8cac1cd5();
        colorValue = record.GetFirst().GetOptions();
        // With no second element, overrideLength stays null, so GetOverride returns null.
        if (record.GetSecond() != null)
        {
            overrideLength = CssLength.FromCssValueOrKeyword((ValueBase)record.GetSecond());
        }
    }


    internal static ColorBinding Create(ValueBase value)
    {
        return new ColorBinding(value);
    }


    public Color GetColor()
    {
        return colorValue.cqyo();
    }


    internal BoundsValue GetProvider()
        => colorValue;


    public CssLength GetOverride()
        => overrideLength;
}
