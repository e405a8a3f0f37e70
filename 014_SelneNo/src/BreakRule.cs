/*
 * Maps keyword strings to CssValueSet value codes for the property that BreakKind reports as
 * CssProperty2.BreakAfter, with auad as its default value. The static constructor fills one shared
 * table before the class is first used, and Table returns that same dictionary to every caller, so
 * all instances see the same entries. IsEnabled returns false.
 */
using System.Drawing.Text;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
internal sealed class BreakRule : PropertyBase
{
    #region Constructors

    /// <summary>
    /// Runs once, before the first use of BreakRule. Each key comes from StringTable, and the
    /// default value auad is also one of the mapped codes.
    /// </summary>
    static BreakRule()
    {
        table.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
        table.Set(StringTable.GetString(1522927154), CssValues.CssValueSet.auhj);
        table.Set(StringTable.GetString(1522927183), CssValues.CssValueSet.auhi);
        table.Set(StringTable.GetString(1522927142), CssValues.CssValueSet.ault);
        table.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        table.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
        table.Set(StringTable.GetString(1522935647), CssValues.CssValueSet.aulu);
        table.Set(StringTable.GetString(1522935619), CssValues.CssValueSet.aulv);
        table.Set(StringTable.GetString(1522927147), CssValues.CssValueSet.aulw);
        table.Set(StringTable.GetString(1522935607), CssValues.CssValueSet.aulx);
        table.Set(StringTable.GetString(1522927134), CssValues.CssValueSet.auly);
        table.Set(StringTable.GetString(1522927113), CssValues.CssValueSet.aulz);
        table.Set(StringTable.GetString(1522935610), CssValues.CssValueSet.auma);
    }

    #endregion

    #region Methods

    [SpecialName]
    public override string Label()
    {
        return StringTable.GetString(1522947843);
    }

    [SpecialName]
    public override CssProperty2 BreakKind()
    {
        return CssProperty2.BreakAfter;
    }

    [SpecialName]
    public override bool IsEnabled()
    {
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auad;
    }

    public override NamedDictionary<ValueCodeBase> Table()
    {
        return table;
    }
    #endregion

    #region Static Fields

    /// <summary>
    /// Static, so every BreakRule instance shares these entries; only the static constructor fills
    /// it.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> table = new NamedDictionary<ValueCodeBase>();

    #endregion
}
