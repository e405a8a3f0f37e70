/// <summary>
/// Defines an inherited property whose initial value is ValueCatalog's DefaultWidows. ResolveKind
/// maps a kind-12 value to the shared Inherit value and builds a LengthValue from the integer of a
/// kind-13 value with second argument 1. It throws the short error for any other kind.
/// </summary>
internal sealed class WidowsRule : NullAwareKindResolver
{
    public override string Name()
    {
        return StringDecoder.DecodeString(312703169);
    }

    public override CssProperty Group()
    {
        return CssProperty.Widows;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueBase InitialValue()
    {
        return ValueCatalog.StandardProperties.DefaultWidows;
    }

    public override ValueBase ResolveKind(Context2 value, ParseContext context)
    {
        short kind = value.Kind();
        if (kind == 12)
        {
            return ValueCatalog.StandardProperties.Inherit;
        }

        if (kind == 13)
        {
            return new LengthValue(value.ToInteger(), 1);
        }

        throw ErrorFactory.CreateShortError(value.Kind());
    }
}
