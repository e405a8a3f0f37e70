/// <summary>
/// Maps the accessor's short code to a LengthValue built from the accessor's value: codes 44, 45
/// and 46 pass 28, 29 and 30 as its second argument. Any other code throws the error built by
/// CharTables.CreateShortError.
/// </summary>
internal abstract class SimpleTypeReader : OperandBuilder
{
    public override CodedValue CreateExpression(IValueAccessor valueAccessor, StyleResolver resolver)
    {
        switch (valueAccessor.GetShortValue())
        {
            case 44:
                {
                    return new LengthValue(valueAccessor.__n8139752b8cdeda437e5428d6(), 28);
                }
            case 45:
                {
                    return new LengthValue(valueAccessor.__n8139752b8cdeda437e5428d6(), 29);
                }
            case 46:
                {
                    return new LengthValue(valueAccessor.__n8139752b8cdeda437e5428d6(), 30);
                }
        }
        throw CharTables.CreateShortError(valueAccessor.GetShortValue());
    }
}
