/// <summary>
/// Describes a property in the Richness category that reports itself as unsupported, falls back to
/// the standard default number, and adds a range check on top of the base validation.
/// </summary>
internal sealed class ModifierDescriptor : IListItemBase2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringDecoder.DecodeString(312702563);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty Category()
    {
        return CssProperty.Richness;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSupported()
    {
        return false;
    }

    public override ValueBase DefaultValue()
    {
        return ValueCatalog.StandardProperties.DefaultNumber;
    }

    public override ValueBase Validate(Context2 context, ParseContext parseContext)
    {
        var x = base.Validate(context, parseContext) as UnsupportedDataReader;

        if (x != null)
        {
            // Only a reader whose GetCode2 is 1 passes; any other code raises a type error built
            // from the reader's display text.
            if (x.GetCode2() != 1)
            {
                throw ErrorFactory.CreateTypeError(x.ToDisplayString());
            }

            float f = x.GetFloatValue(1);
            // The float at index 1 must lie in the closed range 0 to 100, so 0 and 100 pass while
            // -0.5 or 100.1 throw.
            if (f < 0 || f > 100)
            {
                throw ErrorFactory.CreateTypeError(x.ToDisplayString());
            }
        }

        return x;
    }
}
