/// <summary>
/// Turns an accessor's short code into a typed value. Code 13 reads an int into UnitDimension, each
/// other listed code reads a double into LengthValue with a fixed second argument, and an unlisted
/// code throws the error from CharTables.CreateShortError.
/// </summary>
internal abstract class PropertyRecordFactory : OperandBuilder
{
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        short code = accessor.GetShortValue();
        // The second argument does not follow code order: 14 gives 1, 23 gives 2, 18 gives 8, and
        // 48 and 49 give 19 and 20. So code 18 with 2.5 yields LengthValue(2.5, 8).
        switch (code)
        {
            case 23:
                return new LengthValue(accessor.GetDoubleValue(), 2);
            case 15:
                return new LengthValue(accessor.GetDoubleValue(), 3);
            case 16:
                return new LengthValue(accessor.GetDoubleValue(), 4);
            case 17:
                return new LengthValue(accessor.GetDoubleValue(), 5);
            case 19:
                return new LengthValue(accessor.GetDoubleValue(), 6);
            case 20:
                return new LengthValue(accessor.GetDoubleValue(), 7);
            case 18:
                return new LengthValue(accessor.GetDoubleValue(), 8);
            case 21:
                return new LengthValue(accessor.GetDoubleValue(), 9);
            case 22:
                return new LengthValue(accessor.GetDoubleValue(), 10);
            case 14:
                return new LengthValue(accessor.GetDoubleValue(), 1);
            case 13:
                return new UnitDimension(accessor.GetIntValue(), 1);
            case 48:
                return new LengthValue(accessor.GetDoubleValue(), 19);
            case 49:
                return new LengthValue(accessor.GetDoubleValue(), 20);
            default:
                throw CharTables.CreateShortError(accessor.GetShortValue());
        }
    }
}
