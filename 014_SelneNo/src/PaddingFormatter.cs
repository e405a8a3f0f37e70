/// <summary>
/// Describes a required property tied to CssProperty.PaddingRight, with StandardProperties.bvif as
/// its default. ResolveKind keeps the base result. When that result is a UnitValue or a LengthValue
/// whose float value in its own code is below zero, it throws the type error built from the value's
/// display text. Zero, positive values and other kinds pass unchanged.
/// </summary>
internal sealed class PaddingFormatter : NullAwareKindResolver
{
    public override string GetLabel() => StringDecoder.DecodeString(312702819);
        
    public override CssProperty GetAlignment() => CssProperty.PaddingRight;
        
    public override bool IsOptional() => false;
        
    public override ValueBase GetDefaultFlag() => ValueCatalog.StandardProperties.bvif;
        
    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        var result = base.ResolveKind(context, parseContext);

        var valueBase = result as UnsupportedDataReader;

        if (valueBase != null && (valueBase is UnitValue || valueBase is LengthValue))
        {
            if (valueBase.GetFloatValue(valueBase.GetCode2()) < 0f)
            {
                throw ErrorFactory.CreateTypeError(valueBase.ToDisplayString());
            }
        }

        return result;
    }
}
