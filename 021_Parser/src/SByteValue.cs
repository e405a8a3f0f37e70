using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Value implementation for signed byte.
/// </summary>
internal sealed class SByteValue : OperandBase
{
    private const int PointerKind = 0;
    private const int CountedKind = 1;
    private const int UnsignedIntKind = 3;
    private const int ValueCellKind = 7;
    private const int FloatCellKind = 8;
    private const int ByteKind = 12;
    private const int Int64Kind = 13;
    private const int UnsignedLongKind = 14;
    private const int BoolKind = 15;
    private const int UInt16Kind = 16;
    private const int SByteKind = 17;
    private const int EnumKind = 19;
    private const int FloatKind = 22;
    private const int Int16Kind = 26;

    /// <summary>
    /// Stored value.
    /// </summary>
    private sbyte _value;

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>
    /// Value assigned to this object.
    /// </returns>
    public sbyte GetSByte()
    {
        return _value;
    }

    /// <summary>
    /// Sets value for this object.
    /// </summary>
    /// <param name="value">
    /// Value to be assigned to this object.
    /// </param>
    public void SetSByte(sbyte value)
    {
        _value = value;
    }

    /// <summary>
    /// Gets the value assigned to this object.
    /// </summary>
    /// <returns>
    /// Value assigned to this object.
    /// </returns>
    [SpecialName]
    public override object GetValue()
    {
        return GetSByte();
    }

    /// <summary>
    /// Sets value for this object.
    /// </summary>
    /// <param name="value">
    /// Value to set.
    /// </param>
    [SpecialName]
    public override void SetValue(object value)
    {
        // Plain casts run unchecked here, so out-of-range integers wrap instead of throwing. For
        // example, int 200 becomes -56 and byte 255 becomes -1.
        if (value is byte)
        {
            SetSByte((sbyte)(byte)value);
        }
        else if (value is short)
        {
            SetSByte((sbyte)(short)value);
        }
        else if (value is int)
        {
            SetSByte((sbyte)(int)value);
        }
        else if (value is long)
        {
            SetSByte((sbyte)(long)value);
        }
        else if (value is ushort)
        {
            SetSByte((sbyte)(ushort)value);
        }
        else if (value is uint)
        {
            SetSByte((sbyte)(uint)value);
        }
        else if (value is ulong)
        {
            SetSByte((sbyte)(ulong)value);
        }
        else if (value is float)
        {
            // Fractions are truncated toward zero, so 3.9 becomes 3. Results for values outside
            // the sbyte range are not defined by the language.
            SetSByte((sbyte)(float)value);
        }
        else if (value is double)
        {
            SetSByte((sbyte)(double)value);
        }
        else
        {
            // Other types go through Convert.ToSByte. It rounds, throws OverflowException outside
            // -128..127, and turns true into 1.
            SetSByte(Convert.ToSByte(value));
        }
    }

    /// <summary>
    /// Returns clone of this object.
    /// </summary>
    /// <returns>
    /// Clone of this object.
    /// </returns>
    public override OperandBase Clone()
    {
        SByteValue obj = new SByteValue();
        obj.SetSByte(_value);
        // The clone copies both the value and the kind, so it behaves like the original in Assign.
        obj.SetValueKind(GetBaseKind());
        return obj;
    }

    /// <summary>
    /// Sets value for this object.
    /// </summary>
    /// <param name="value">
    /// Value to set.
    /// </param>
    /// <returns>
    /// This object.
    /// </returns>
    public override OperandBase Assign(OperandBase value)
    {
        // The kind is taken from the source before the switch, so this object reports the source's
        // kind even after the value is narrowed.
        SetValueKind(value.GetBaseKind());
        switch (value.GetValueKind())
        {
        case BoolKind:
            // Convert is used for bool, enum and cell values, so these throw on overflow instead
            // of wrapping. For example, an enum value of 300 throws.
            SetSByte(Convert.ToSByte(((BoolValue)value).GetFlag()));
            break;
        case SByteKind:
            SetSByte(((SByteValue)value).GetSByte());
            break;
        case EnumKind:
            SetSByte(Convert.ToSByte((object)((EnumHolder)value).GetEnumValue()));
            break;
        case ByteKind:
            // Numeric kinds use unchecked casts. Values beyond the sbyte range wrap, for example
            // ushort 65535 gives -1.
            SetSByte((sbyte)((ByteValue)value).ByteValue2());
            break;
        case Int16Kind:
            SetSByte((sbyte)((Int16Value)value).GetValue6());
            break;
        case CountedKind:
            SetSByte((sbyte)((CountedItem)value).GetCount());
            break;
        case UInt16Kind:
            SetSByte((sbyte)((UInt16Value)value).Value2());
            break;
        case UnsignedIntKind:
            SetSByte((sbyte)((UnsignedIntValue)value).GetValue4());
            break;
        case Int64Kind:
            SetSByte((sbyte)((Int64Value)value).Value());
            break;
        case UnsignedLongKind:
            SetSByte((sbyte)((UnsignedLongValue)value).GetValue5());
            break;
        case ValueCellKind:
            SetSByte(Convert.ToSByte(((ValueCell)value).GetValue3()));
            break;
        case PointerKind:
            SetSByte((sbyte)(int)((IntPtrOperand)value).GetPointer());
            break;
        case FloatKind:
            SetSByte((sbyte)((FloatValue)value).GetFloatValue());
            break;
        case FloatCellKind:
            SetSByte((sbyte)((FloatCell)value).GetFloat());
            break;
        default:
            // An unlisted kind is rejected rather than left unconverted.
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
