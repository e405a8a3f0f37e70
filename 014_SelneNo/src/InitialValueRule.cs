/// <summary>
/// Property rule whose initial value is dropped.
/// </summary>
internal sealed class InitialValueRule : TypeNameReader
{
    /// <summary>
    /// Shared by all instances, this registry holds a single keyword mapped to the standard initial
    /// value and is filled once by the static constructor.
    /// </summary>
    private static Registry<ValueBase> knownTypes;

    static InitialValueRule()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Register(StringDecoder.DecodeString(312703125), ValueCatalog.StandardProperties.Initial);
    }

    public override string GetDisplayName()
    {
        return StringDecoder.DecodeString(312675828);
    }

    public override CssProperty GetInitialValueMode()
    {
        return CssProperty.DropInitialValue;
    }

    public override bool IsRequired()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Initial;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }

    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        ValueBase value = base.ReadValue(context, parseContext);
        // Values with code 1 are cast to LineStyleBase, which throws InvalidCastException for any
        // other type; of these, only second codes 23 and 1 pass, and any other raises the
        // invalid-value exception, while values with other codes are returned unchecked.
        if (value.GetCode() == 1)
        {
            LineStyleBase lineStyle = (LineStyleBase)value;
            if (lineStyle.GetCode2() == 23)
            {
                return value;
            }
            if (lineStyle.GetCode2() != 1)
            {
                throw CreateInvalidValueException(context);
            }
        }
        return value;
    }
}
