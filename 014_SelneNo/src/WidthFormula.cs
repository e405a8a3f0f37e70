/// <summary>
/// Reads the Width property. A static constructor builds the known-keyword registry once, with a
/// single decoded keyword mapped to Auto, which is also the result type. ReadValue delegates to the
/// base reader and then rejects negative unit or length values, such as a width of -5, by throwing
/// the type error built from the value's display text. Other results pass through unchanged.
/// </summary>
internal sealed class WidthFormula : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static WidthFormula()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
    }

    public override string DisplayName()
    {
        return StringDecoder.DecodeString(312703186);
    }

    public override CssProperty Kind()
    {
        return CssProperty.Width;
    }

    public override bool IsReversed()
    {
        return false;
    }

    public override ValueBase GetResultType()
    {
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }

    public override ValueBase ReadValue(Context2 value, ParseContext context)
    {
        ValueBase result = base.ReadValue(value, context);
        UnsupportedDataReader reader = result as UnsupportedDataReader;
        if (reader != null && (reader is UnitValue || reader is LengthValue))
        {
            if (reader.GetFloatValue(reader.GetCode2()) < 0f)
            {
                throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
            }
        }

        return result;
    }
}
