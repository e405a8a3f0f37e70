/// <summary>
/// Defines <see cref="LeftPaddingStyle" />
/// </summary>
internal sealed class LeftPaddingStyle : NullAwareKindResolver
{
    /// <summary>
    /// Describes the left padding property, which is not expandable and defaults to a catalog
    /// value. After base resolution, a UnitValue or LengthValue whose float value is below zero
    /// throws a type error built from its display text. Zero and all other values pass through
    /// unchanged.
    /// </summary>
    public override string GetDisplayName()
    {
        return StringDecoder.DecodeString(312702744);
    }

    public override CssProperty GetAlignment()
    {
        return CssProperty.PaddingLeft;
    }

    public override bool IsExpandable()
    {
        return false;
    }

    public override ValueBase GetDefaultBrush()
    {
        return ValueCatalog.StandardProperties.bvif;
    }

    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        ValueBase value = base.ResolveKind(context, parseContext);
        UnsupportedDataReader reader = value as UnsupportedDataReader;
        if (reader != null && (reader is UnitValue || reader is LengthValue))
        {
            if (reader.GetFloatValue(reader.GetCode2()) < 0f)
            {
                throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
            }
        }

        return value;
    }
}
