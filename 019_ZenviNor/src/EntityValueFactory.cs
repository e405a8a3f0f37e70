/// <summary>
/// Turns an accessor's short code into a LengthValue by pairing codes 28, 29 and 30 with unit codes
/// 11, 13 and 12. For example, 29 gives LengthValue(value, 13). Any other code falls out of the
/// switch and throws the error built by CharTables.CreateShortError.
/// </summary>
internal abstract class EntityValueFactory : OperandBuilder
{
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        switch (accessor.GetShortValue())
        {
        default:
            break;
        case 28:
            return new LengthValue(accessor.GetValue(), 11);
        case 29:
            return new LengthValue(accessor.GetValue(), 13);
        case 30:
            return new LengthValue(accessor.GetValue(), 12);
        }
        throw CharTables.CreateShortError(accessor.GetShortValue());
    }
}
