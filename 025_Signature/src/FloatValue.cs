/*
 * Wraps a single-precision float as a Variant with type code 21. SetValue2 takes any object that
 * Convert.ToSingle accepts, and Clone copies both the value and the name. Assign copies the name
 * and then converts from another Variant by switching on its TypeId, casting the variant to the
 * class that matches each code.
 */
using System;

/// <summary>
///     Single precision float number value.
/// </summary>
internal sealed class FloatValue : Variant
{
    private float value;

    public FloatValue()
    {
    }

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float value)
    {
        this.value = value;
    }

    public override object GetBoxedValue()
    {
        return GetValue();
    }

    public override void SetValue2(object value)
    {
        // Convert.ToSingle turns null into 0, and parses strings using the current culture.
        SetValue(Convert.ToSingle(value));
    }

    public override Variant Clone()
    {
        var single = new FloatValue();
        single.SetValue(value);
        single.SetName(GetName());
        return single;
    }

    public override int TypeId()
    {
        return 21;
    }

    /// <summary>
    /// The name is copied before the switch, so an unsupported source still overwrites this
    /// variant's name before the exception is thrown.
    /// </summary>
    public override Variant Assign(Variant field)
    {
        SetName(field.GetName());
        switch (field.TypeId())
        {
            case 21:
                {
                    SetValue(((FloatValue) field).GetValue());
                    break;
                }

            case 10:
                {
                    SetValue(((ByteVariant) field).ByteValue());
                    break;
                }

            case 13:
                {
                    SetValue(((ShortValue) field).Value());
                    break;
                }

            case 8:
                {
                    SetValue(((IntegerVariant) field).Value());
                    break;
                }

            case 7:
                {
                    // Long and 64-bit unsigned values convert implicitly but can lose precision,
                    // so 16777217 becomes 16777216.
                    SetValue(((LongValue) field).Value());
                    break;
                }

            case 4:
                {
                    SetValue(((SByteWrapper) field).Value());
                    break;
                }

            case 20:
                {
                    SetValue(((UShortValue) field).Value());
                    break;
                }

            case 2:
                {
                    SetValue(((UIntValue) field).GetValue());
                    break;
                }

            case 11:
                {
                    SetValue(((UInt64Value) field).Value());
                    break;
                }

            case 12:
                {
                    // Narrowing from double rounds to the nearest float, and a double beyond
                    // float's range becomes infinity.
                    SetValue((float) ((DoubleValue) field).Value());
                    break;
                }

            case 22:
                {
                    SetValue(System.Convert.ToSingle(((EnumValueHolder)field).Value3()));
                    break;
                }

            case 5:
                {
                    SetValue(Convert.ToSingle(((ObjectValue) field).Value()));
                    break;
                }

            default:
                // Codes not listed here throw, including the boolean code 19 that UIntValue
                // accepts.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
