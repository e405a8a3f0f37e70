/// <summary>
/// Describes the Width property as non-nullable, defaulting to auad, with one named entry that maps
/// to auad. ResolveToken takes the base result unchanged, except for one case. When that result is
/// a ColorData of type IndexedValue2 or NumericValue and data.wwq(data.abgv()) is below zero, it
/// throws the error that ErrorFactory.azbg builds from the serialized value.
/// </summary>
internal sealed class DimensionAttribute : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static DimensionAttribute()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => StringTable.GetString(1522934845);

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetDimension() => CssProperty2.Width;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsNullable() => false;

    public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.auad;

    public override NamedDictionary<ValueCodeBase> GetEntries() => entries;

    public override ValueCodeBase ResolveToken(INodeTree
       node, StyleResolver resolver)
    {
        ValueCodeBase value = base.ResolveToken(node, resolver);
        ColorData data = value as ColorData;
        if (data != null)
        {
            if (data is IndexedValue2 || data is NumericValue)
            {
                if (data.wwq(data.abgv()) < 0.0f)
                {
                    throw ErrorFactory.azbg(data.Serialize());
                }
            }
        }
        return value;
    }
}
