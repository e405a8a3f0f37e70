/*
 * Describes the CSS line-stacking-shift property: its name, its property id, that it is not
 * inherited, its default value and a table mapping its two keywords to value codes. The table is
 * built once and shared by every instance.
 */
using System.Runtime.CompilerServices;

internal sealed class LineStackingShiftHandler : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> styleMap;

    /// <summary>
    /// A static constructor runs once, before the type is first used, so the keyword table is
    /// filled before any GetStyleMap call can return it.
    /// </summary>
    static LineStackingShiftHandler()
    {
        styleMap = new NamedDictionary<ValueCodeBase>();
        styleMap.czgu("consider-shifts", CssValues.CssValueSet.aumo);
        styleMap.czgu("disregard-shifts", CssValues.CssValueSet.aump);
    }

    public LineStackingShiftHandler()
    {
    }

    [SpecialName]
    public override string GetName()
    {
        return "line-stacking-shift";
    }

    [SpecialName]
    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.LineStackingShift;
    }

    [SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// The default is the same value that "consider-shifts" maps to.
    /// </summary>
    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aumo;
    }

    public override NamedDictionary<ValueCodeBase> GetStyleMap()
    {
        return LineStackingShiftHandler.styleMap;
    }
}
