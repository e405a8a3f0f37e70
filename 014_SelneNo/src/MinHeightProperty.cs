/// <summary>
/// Describes the min-height CSS property. It is not optional, has a catalogued default, and is
/// resolved by the base resolver with one extra check.
/// </summary>
internal sealed class MinHeightProperty : NullAwareKindResolver
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312702923);
    }

    public override CssProperty GetMinimumHeightKind()
    {
        return CssProperty.MinHeight;
    }

    public override bool IsOptional()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.MinHeightDefault;
    }

    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        ValueBase value = base.ResolveKind(context, parseContext);
        UnsupportedDataReader reader = value as UnsupportedDataReader;
        if (reader != null)
        {
            if (reader is UnitValue || reader is LengthValue)
            {
                // Only unit and length values are checked. A negative number such as -5 throws a
                // type error carrying the value's display text, while 0 and positive values pass.
                // Other value kinds are returned unchanged.
                if (reader.GetFloatValue(reader.GetCode2()) < 0f)
                {
                    throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
                }
            }
        }

        return value;
    }
}
