/// <summary>
/// Describes the visibility CSS property: its name, its kind, an IsVisibilityEnabled of true and a
/// default of aufs. The allowed keywords are three table strings mapped to value codes in a static
/// dictionary built once by the static constructor. The default is the code registered under the
/// first of those keywords, and every instance returns that same dictionary object.
/// </summary>
internal sealed class VisibilityPropertyDescriptor : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> allowedValues;
    static VisibilityPropertyDescriptor()
    {
        VisibilityPropertyDescriptor.allowedValues = new NamedDictionary<ValueCodeBase>();
        VisibilityPropertyDescriptor.allowedValues.Set(StringTable.GetString(1522926728), CssValues.CssValueSet.aufs);
        VisibilityPropertyDescriptor.allowedValues.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.audy);
        VisibilityPropertyDescriptor.allowedValues.Set(StringTable.GetString(1522927411), CssValues.CssValueSet.aueh);
    }
    public VisibilityPropertyDescriptor()
    {
    }
    public override string GetPropertyName()
    {
        return StringTable.GetString(1522935181);
    }
    public override CssProperty2 GetPropertyKind()
    {
        return CssProperty2.Visibility;
    }
    public override bool IsVisibilityEnabled()
    {
        return true;
    }
    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aufs;
    }
    public override NamedDictionary<ValueCodeBase> GetAllowedValues()
    {
        return VisibilityPropertyDescriptor.allowedValues;
    }
}
