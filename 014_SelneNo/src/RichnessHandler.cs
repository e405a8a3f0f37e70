/// <summary>
/// Resolves the richness property, which defaults to atzg and is not inherited. Resolve takes the
/// base result and, when it is a ColorData, accepts it only if GetCode2() is 1 and GetFloat(1) lies
/// between 0 and 100, otherwise throwing an invalid-value error built from the serialized data;
/// results of other types pass through unchanged.
/// </summary>
internal sealed class RichnessHandler : CssProperty
{
    public RichnessHandler()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522936492);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.Richness;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.atzg;
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        var value = base.Resolve(node, resolver);
        var colorData = value as ColorData;
        if (colorData != null)
        {
            if (colorData.GetCode2() != 1)
            {
                throw ErrorFactory.CreateInvalidError(colorData.Serialize());
            }

            var richness = colorData.GetFloat(1);
            // Both ends are inclusive: 0 and 100 pass, while -1 or 100.5 throw.
            if (richness < 0f || richness > 100f)
            {
                throw ErrorFactory.CreateInvalidError(colorData.Serialize());
            }
        }

        return value;
    }
}
