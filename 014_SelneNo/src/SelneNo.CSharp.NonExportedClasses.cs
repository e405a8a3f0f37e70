/// <summary>
/// Describes the table layout property: it reports a display name and CssProperty2.TableLayout,
/// marks itself not customizable, and supplies a shared map from two looked-up names to the Auto
/// and Fixed values, with Auto as the default.
/// </summary>
internal sealed class TableLayoutProvider : PropertyBase {
    private static NamedDictionary<ValueCodeBase> styleMap;
    /// <summary>
    /// Fills the map once, before first use; every instance returns this same dictionary from
    /// GetStyleMap.
    /// </summary>
    static TableLayoutProvider() {
        styleMap = new NamedDictionary<ValueCodeBase>();
        styleMap.Add(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        styleMap.Add(StringTable.GetString(1522926622), CssValues.CssValueSet.Fixed);
    }
    public TableLayoutProvider() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string DisplayName() {
        return StringTable.GetString(1522935080);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Layout() {
        return CssProperty2.TableLayout;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsCustomizable() {
        return false;
    }
    public override ValueCodeBase GetDefaultKey() {
        return CssValues.CssValueSet.Auto;
    }
    public override NamedDictionary<ValueCodeBase> GetStyleMap() {
        return styleMap;
    }
}
