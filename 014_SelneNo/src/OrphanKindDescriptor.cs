/// <summary>
/// Describes the orphans property as optional, with the standard initial value as its default, and
/// turns its token into a value.
/// </summary>
internal sealed class OrphanKindDescriptor : NullAwareKindResolver
{
    public override string Name()
    {
        return StringDecoder.DecodeString(312702952);
    }

    public override CssProperty Category()
    {
        return CssProperty.Orphans;
    }

    public override bool IsOptional()
    {
        return true;
    }

    public override ValueBase GetDefaultType()
    {
        return ValueCatalog.StandardProperties.InitialValue;
    }

    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        // Token type 12 yields the inherit value, 13 yields a LengthValue from the token's number,
        // and any other type throws.
        short tokenType = context.GetTokenType();
        if (tokenType != 12)
        {
            if (tokenType != 13)
            {
                throw ErrorFactory.CreateShortError(context.GetTokenType());
            }
            return new LengthValue(context.GetNumber(), 1);
        }
        return ValueCatalog.StandardProperties.InheritValue;
    }
}
