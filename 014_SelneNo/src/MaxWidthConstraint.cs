/// <summary>
/// Descriptor for the non-inherited CssProperty.MaxWidth: a name, an initial value and a static
/// registry that maps one decoded keyword to that same initial value. ReadValue keeps the base
/// reader's result but rejects negative lengths.
/// </summary>
internal sealed class MaxWidthConstraint : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    /// <summary>
    /// Runs once before first use, so the registry is filled before GetKnownTypes can return it.
    /// </summary>
    static MaxWidthConstraint()
    {
        MaxWidthConstraint.knownTypes = new Registry<ValueBase>();
        MaxWidthConstraint.knownTypes.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return StringDecoder.DecodeString(312702011);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty TargetProperty()
    {
        return CssProperty.MaxWidth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase InitialValue()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return MaxWidthConstraint.knownTypes;
    }

    public override ValueBase ReadValue(Context2 value, ParseContext context)
    {
        ValueBase result = base.ReadValue(value, context);
        // Only UnitValue or LengthValue readers are range-checked; any other result is returned
        // unchanged.
        UnsupportedDataReader reader = result as UnsupportedDataReader;
        if (reader != null)
        {
            if (reader is UnitValue || reader is LengthValue)
            {
                // The check is strict: 0 passes, while -5 throws a type error carrying the value's
                // display text.
                if (reader.GetFloatValue(reader.cgbf()) < 0.0f)
                {
                    throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
                }
            }
        }

        return result;
    }
}
