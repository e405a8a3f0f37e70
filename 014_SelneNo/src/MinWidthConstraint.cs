/// <summary>
/// Descriptor for the non-inherited CssProperty.MinWidth with a catalog initial value; ResolveKind
/// takes the base result and rejects negative unit or length values.
/// </summary>
internal sealed class MinWidthConstraint : NullAwareKindResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return StringDecoder.DecodeString(312702936);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty TargetProperty()
    {
        return CssProperty.MinWidth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase InitialValue()
    {
        return ValueCatalog.StandardProperties.bvif;
    }

    public override ValueBase ResolveKind(Context2 value, ParseContext context)
    {
        ValueBase result = base.ResolveKind(value, context);
        // Results that are not an UnsupportedDataReader, or are readers of other kinds, are
        // returned unchanged.
        UnsupportedDataReader reader = result as UnsupportedDataReader;
        if (reader != null)
        {
            if (reader is UnitValue || reader is LengthValue)
            {
                // The comparison is strict, so 0 is allowed; -1 throws a type error built from the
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
