/// <summary>
/// Holds a ulong registered with type code 14, and converts into it from boxed numbers or from
/// other value nodes chosen by their type code. Clone and Combine both carry over the state read by
/// dqyc, through dqyd, alongside the number.
/// </summary>
internal sealed class UInt64Value : ValueNode
{
    private ulong value;

    public UInt64Value()
        : base(14)
    {
    }

    public ulong GetValue3()
    {
        return value;
    }

    public void SetValue(ulong newValue)
    {
        value = newValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue()
    {
        return GetValue3();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object newValue)
    {
        // Signed integers are cast directly, so in an unchecked context -1 becomes
        // 18446744073709551615 rather than failing; floats and doubles lose their fraction, so 3.9
        // becomes 3.
        if (newValue is short)
        {
            SetValue((ulong)(short)newValue);
        }
        else if (newValue is int)
        {
            SetValue((ulong)(int)newValue);
        }
        else if (newValue is long)
        {
            SetValue((ulong)(long)newValue);
        }
        else if (newValue is float)
        {
            SetValue((ulong)(float)newValue);
        }
        else if (newValue is double)
        {
            SetValue((ulong)(double)newValue);
        }
        else
        {
            // Everything else goes through Convert.ToUInt64, which turns null into 0 and throws
            // for negative or out-of-range values and for types it cannot convert.
            SetValue(System.Convert.ToUInt64(newValue));
        }
    }

    public override ValueNode Clone()
    {
        UInt64Value copy = new UInt64Value();
        copy.SetValue(value);
        copy.dqyd(dqyc());
        return copy;
    }

    public override ValueNode Combine(ValueNode source)
    {
        // The dqyd copy runs before the switch, so it has already been applied when an unknown
        // type code throws.
        this.dqyd(source.dqyc());
        switch (source.dqyb())
        {
            case 15:
                {
                    // Code 15 passes through Convert.ToByte first, so its value must fit what
                    // Convert.ToByte accepts before being widened.
                    SetValue((ulong)System.Convert.ToByte(((NumericValue)source).aegn()));
                    break;
                }

            case 12:
                {
                    SetValue((ulong)((CharValue)source).awwp());
                    break;
                }

            case 26:
                {
                    SetValue((ulong)((DecimalValue)source).bxex());
                    break;
                }

            case 1:
                {
                    SetValue((ulong)((Int16Value2)source).ekwd());
                    break;
                }

            case 17:
                {
                    SetValue((ulong)((SByteValue2)source).GetValue4());
                    break;
                }

            case 16:
                {
                    SetValue((ulong)((UInt32Value2)source).alzh());
                    break;
                }

            case 3:
                {
                    SetValue((ulong)((Int64Value3)source).etys());
                    break;
                }

            case 13:
                {
                    SetValue((ulong)((DoubleValue)source).dkkk());
                    break;
                }

            // Code 14 is this class's own type code, so another UInt64Value is copied without
            // conversion.
            case 14:
                {
                    SetValue(((UInt64Value)source).GetValue3());
                    break;
                }

            case 19:
                {
                    SetValue(System.Convert.ToUInt64(((BooleanValue)source).yhe()));
                    break;
                }

            case 7:
                {
                    SetValue(System.Convert.ToUInt64(((UInt16Value)source).agha()));
                    break;
                }

            case 0:
                {
                    // The pointer value is cast to long before ulong.
                    SetValue((ulong)(long)((PointerValue)source).dskz());
                    break;
                }

            case 20:
                {
                    SetValue((ulong)((mfl)source).ctss());
                    break;
                }

            case 22:
                {
                    SetValue((ulong)((UInt64Value2)source).fban());
                    break;
                }

            case 8:
                {
                    SetValue((ulong)((ByteValue)source).eeyf());
                    break;
                }

            default:
                {
                    throw new System.ArgumentOutOfRangeException();
                }
        }
        // Unlike Clone, Combine changes this node and returns it rather than a new one.
        return this;
    }
}
