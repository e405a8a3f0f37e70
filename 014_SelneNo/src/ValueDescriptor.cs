/// <summary>
/// Describes a property named "polyline" at position PaddingBottom, not reversed, with a zero
/// default. ResolveKind takes the base result, and if it is a unit or length value whose float
/// value is negative, throws a type error built from its display string; any other result is
/// returned unchanged.
/// </summary>
internal sealed class ValueDescriptor : NullAwareKindResolver
{
    public override string GetDisplayName()
    {
        return "polyline";
    }

    public override CssProperty GetPosition()
    {
        return CssProperty.PaddingBottom;
    }

    public override bool IsReversed()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Zero;
    }

    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        var value = base.ResolveKind(context, parseContext);
        var reader = value as UnsupportedDataReader;
        if (reader != null)
        {
            if (reader is UnitValue || reader is LengthValue)
            {
                if (reader.GetFloatValue(reader.GetCode2()) < 0f)
                {
                    throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
                }
            }
        }

        return value;
    }
}
