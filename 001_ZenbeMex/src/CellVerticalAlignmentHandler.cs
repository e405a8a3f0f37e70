/*
 * Reads a cell's vertical alignment setting and writes it to a CellFormat. The constructor
 * registers the setting with ezmz as its default and a combined condition of an allowed value list
 * plus two enum conditions. ApplyCellFormat acts only when the value's kind is ConditionKind.Empty
 * and maps the recognised values to Top, Center or Bottom.
 */
using ZenbeMex.Tables;

/// <summary>
/// Specifies the vertical alignment of the cell.
/// </summary>
internal sealed class CellVerticalAlignmentHandler : ProfileBase
{
    internal CellVerticalAlignmentHandler()
        : base(StringTable.cgza(1247612037), false, ColorKind2.ezmz,
            ConditionFactory.Combine(new Condition2[]
            {
                ConditionFactory.OfItems(new ColorKind2[] { ColorKind2.ezmz, ColorKind2.ezna, ColorKind2.eznb, ColorKind2.ezmu, ColorKind2.ezpp, ColorKind2.ezmw, ColorKind2.ezmv, ColorKind2.eznc }),
                ConditionFactory.EnumValueFive,
                ConditionFactory.EnumValueFour
            }))
    {
    }

    internal override void ApplyCellFormat(AttributeValue2 e, CellFormat cellFormat)
    {
        ColorKind2 lite = e.cssi();
        ConditionKind valueType = lite.eztu();
        // Any other kind leaves cellFormat unchanged.
        switch (valueType)
        {
            case ConditionKind.Empty:
                // Both ezmz and ezmv map to Bottom, and any value not listed falls back to Center.
                if (lite.eztq(ColorKind2.ezmz))
                {
                    cellFormat.VerticalAlignment = CellVerticalAlignment.Bottom;
                }
                else if (lite.eztq(ColorKind2.ezmu))
                {
                    cellFormat.VerticalAlignment = CellVerticalAlignment.Top;
                }
                else if (lite.eztq(ColorKind2.eznn))
                {
                    cellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                }
                else if (lite.eztq(ColorKind2.ezmv))
                {
                    cellFormat.VerticalAlignment = CellVerticalAlignment.Bottom;
                }
                else
                {
                    cellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                }

                break;
        }
    }
}
