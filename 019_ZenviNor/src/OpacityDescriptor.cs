/// <summary>
/// Describes the opacity property, whose default is One. CreateExpression maps short value 12 to
/// the keyword value, 14 to a LengthValue from the float and 13 to a LengthValue from the int, and
/// throws for any other value. Evaluate clamps the base result to the range 0 to 1, returning the
/// shared Zero or One constants outside it. For example, 1.5 gives One, -0.2 gives Zero and 0.4 is
/// returned unchanged. The cast throws when the base result is not a LengthValue.
/// </summary>
internal sealed class OpacityDescriptor : FallbackTokenParser
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel()
    {
        return ResourceStrings2.GetString(-923511329);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetBlendMode()
    {
        return CssProperty.Opacity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool ShouldSkip()
    {
        return false;
    }

    public override CodedValue GetDefaultValue()
    {
        return StyleCatalog.Primitives2.One;
    }

    public override CodedValue CreateExpression(IValueAccessor a, StyleResolver b)
    {
        switch (a.GetShortValue())
        {
        default:
            break;
        case 12:
            return StyleCatalog.Primitives2.KeywordValue;
        case 14:
            return new LengthValue(a.GetFloatValue(), 1);
        case 13:
            return new LengthValue(a.GetIntValue(), 1);
        }
        throw CharTables.CreateShortError(a.GetShortValue());
    }

    public override CodedValue Evaluate(IResourceStore a, StyleResolver b, string c, ObjectFlagTable g, CodedValue i, int j)
    {
        LengthValue k = (LengthValue)base.Evaluate(a, b, c, g, i, j);
        float m = k.GetFloatValue(k.GetPrimitiveType());
        if (m < 0f)
        {
            return StyleCatalog.Primitives2.Zero;
        }

        if (m > 1f)
        {
            return StyleCatalog.Primitives2.One;
        }

        return k;
    }
}
