/*
 * Defines a CSS property whose keyword table is built once in the static constructor, mapping
 * thirteen strings from the string table to value constants. All instances share that table
 * through ValueTable, and DefaultValue reports Auto.
 */
using System.Runtime.CompilerServices;

internal sealed class BreakInsidePropertyDefinition : PropertyBase
{
    /// <summary>
    /// Assigned only by the static constructor, then read through ValueTable.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> values;

	static BreakInsidePropertyDefinition()
    {
		// Each key comes from the string table by number and maps to exactly one value constant.
		values = new NamedDictionary<ValueCodeBase>();
        values.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        values.Set(StringTable.GetString(1522927154), CssValues.CssValueSet.Avoid);
        values.Set(StringTable.GetString(1522927183), CssValues.CssValueSet.AvoidPage);
        values.Set(StringTable.GetString(1522927142), CssValues.CssValueSet.AvoidColumn);
        values.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.Page);
        values.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.Column);
        values.Set(StringTable.GetString(1522935647), CssValues.CssValueSet.AvoidRegion);
        values.Set(StringTable.GetString(1522935619), CssValues.CssValueSet.Region);
        values.Set(StringTable.GetString(1522927147), CssValues.CssValueSet.Always);
        values.Set(StringTable.GetString(1522935607), CssValues.CssValueSet.Left);
        values.Set(StringTable.GetString(1522927134), CssValues.CssValueSet.Right);
        values.Set(StringTable.GetString(1522927113), CssValues.CssValueSet.Recto);
        values.Set(StringTable.GetString(1522935610), CssValues.CssValueSet.Verso);
    }

    [System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
    {
        return "TernaryRasterOperation";
    }

    [System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 BreakMode()
    {
        // Identifies this definition as the BreakInside property.
        return CssProperty2.BreakInside;
    }

    [System.Runtime.CompilerServices.SpecialName]
	public override bool IsExcluded()
    {
        // Returns false, so this property is never treated as excluded.
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Auto;
    }

    public override NamedDictionary<ValueCodeBase> ValueTable()
    {
        return BreakInsidePropertyDefinition.values;
    }
}
