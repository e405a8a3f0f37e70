/// <summary>
/// Maps keywords of the overflow property to their values.
/// </summary>
internal sealed class KindMapping : PropertyBase
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> mappings;

    static KindMapping()
    {
        mappings = new NamedDictionary<ValueCodeBase>();
        mappings.Set(StringTable.GetString(1522926728), CssValues.CssValueSet.None);
        mappings.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.ContentBox);
        mappings.Set(StringTable.GetString(1522926635), CssValues.CssValueSet.PaddingBox);
        mappings.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.BorderBox);
    }

    /// <summary>
    /// Gets the property name.
    /// </summary>
    /// <returns>The property name.</returns>
    public override string GetTypeName()
    {
        return StringTable.GetString(1522946978);
    }

    /// <summary>
    /// Gets the related property.
    /// </summary>
    public override CssProperty2 GetOverflowMode()
    {
        // This property reports OverflowX as its related property.
        return CssProperty2.OverflowX;
    }

    public override bool IsFixed()
    {
        return false;
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    public override ValueCodeBase GetDefaultKind()
    {
        return CssValues.CssValueSet.None;
    }

    public override NamedDictionary<ValueCodeBase> GetMappings()
    {
        return mappings;
    }
}
