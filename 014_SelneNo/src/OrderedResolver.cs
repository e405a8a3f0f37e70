/// <summary>
/// A z-index value reader: it reports CssProperty.ZIndex as its sort key and Auto as its default.
/// Its one-entry keyword registry maps a single name to Auto; it is built once by the static
/// constructor and shared by all instances. ReadValue takes the base reader's result and checks it
/// further. If the result's code is 1, its secondary code is not 23, and it is an
/// UnsupportedDataReader whose secondary code is not 1, a type error carrying its display string is
/// thrown. Otherwise the base result is returned unchanged.
/// </summary>
internal sealed class OrderedResolver : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static OrderedResolver()
    {
        knownTypes = new Registry<ValueBase>();

        knownTypes.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312703221);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetSortKey()
    {
        return CssProperty.ZIndex;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsDefault()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }

    public override ValueBase ReadValue(Context2 context,
                                       ParseContext parseContext)
    {
        UnsupportedDataReader reader = default(UnsupportedDataReader);
        ValueBase result = base.ReadValue(context, parseContext);
        if (result.GetCode() ==
            1)
        {
            if (((LineStyleBase)(object)result).GetCode2() !=
                23)
            {
                reader =
                    (object)result as
                    UnsupportedDataReader;
            }
        }
        if (reader !=
            null)
        {
            if (reader.GetCode2() !=
                1)
            {
                throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
            }
        }
        return result;
    }
}
