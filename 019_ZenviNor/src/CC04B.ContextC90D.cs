/// <summary>
/// Builds a LengthValue from the accessor's raw value, using 16 for short code 33 and 17 for code
/// 34; any other code raises CharTables' error.
/// </summary>
internal abstract class ObjectReaderBase : OperandBuilder
{
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        short code = accessor.GetShortValue();
        if (code == 33)
        {
            return new LengthValue(accessor.GetRawValue(), 16);
        }
        if (code == 34)
        {
            return new LengthValue(accessor.GetRawValue(), 17);
        }
        throw CharTables.CreateShortError(accessor.GetShortValue());
    }
}
