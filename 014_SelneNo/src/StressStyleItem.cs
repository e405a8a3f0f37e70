/// <summary>
/// Describes the Stress property. It supplies a decoded display name, reports IsEnabled as false
/// and uses bvij as the default item. Its validation rejects some unsupported results.
/// </summary>
internal sealed class StressStyleItem : IListItemBase2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName() => StringDecoder.DecodeString(312703466);

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetListStyle() => CssProperty.Stress;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled() => false;

    public override ValueBase GetDefaultItem() => ValueCatalog.StandardProperties.bvij;

    public override ValueBase Validate(Context2 reader, ParseContext options)
    {
        ValueBase result = base.Validate(reader, options);
        // A code of 1 marks the result as an UnsupportedDataReader. It passes only when its second
        // code is also 1; any other value throws a type error built from its display text.
        if (result.GetCode() == 1)
        {
            UnsupportedDataReader unsupported = (UnsupportedDataReader)result;
            if (unsupported.GetCode2() != 1)
            {
                throw ErrorFactory.CreateTypeError(unsupported.ToDisplayString());
            }
        }

        return result;
    }
}
