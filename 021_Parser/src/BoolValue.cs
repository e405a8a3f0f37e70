using System;

internal sealed class BoolValue : OperandBase
{
    private bool flag;

    public bool GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(bool value)
    {
        this.flag = value;
    }

    public override object GetValue()
    {
        return GetFlag();
    }

    public override void SetValue(object value)
    {
        // Convert.ToBoolean accepts strings such as "true" and numeric types. It throws
        // FormatException or InvalidCastException otherwise.
        SetFlag(Convert.ToBoolean(value));
    }

    public override OperandBase Assign(OperandBase other)
    {
        // The tag is copied before the kind check. An unsupported kind throws after the tag has
        // changed.
        SetTag(other.GetTag());

        // Every numeric kind converts as nonzero to true and zero to false.
        switch (other.GetValueKind())
        {
            case ValueKind.IntPtr:
                // Pointer and cell contents are boxed first, so Convert.ToBoolean(object) handles
                // them. Types that do not implement IConvertible throw InvalidCastException.
                SetFlag(Convert.ToBoolean((System.Object)((IntPtrOperand)other).GetPointer()));
                break;
            case ValueKind.Object:
                SetFlag(Convert.ToBoolean(((ValueCell)other).GetValue3()));
                break;
            case ValueKind.Cell:
                SetFlag(Convert.ToBoolean((System.Object)((Cell2)other).GetContent()));
                break;
            case ValueKind.UInt32:
                SetFlag(Convert.ToBoolean(((UnsignedIntValue)other).GetValue4()));
                break;
            case ValueKind.Enum:
                SetFlag(Convert.ToBoolean(((EnumHolder)other).GetEnumValue()));
                break;
            case ValueKind.Counted:
                SetFlag(Convert.ToBoolean(((CountedItem)other).GetCount()));
                break;
            case ValueKind.Byte:
                SetFlag(Convert.ToBoolean(((ByteValue)other).ByteValue2()));
                break;
            case ValueKind.Int64:
                SetFlag(Convert.ToBoolean(((Int64Value)other).Value()));
                break;
            case ValueKind.SByte:
                SetFlag(Convert.ToBoolean(((SByteValue)other).GetSByte()));
                break;
            case ValueKind.UInt64:
                SetFlag(Convert.ToBoolean(((UnsignedLongValue)other).GetValue5()));
                break;
            case ValueKind.Boolean:
                SetFlag(Convert.ToBoolean(((BoolValue)other).GetFlag()));
                break;
            case ValueKind.Int16:
                SetFlag(Convert.ToBoolean(((Int16Value)other).GetValue6()));
                break;
            case ValueKind.UInt16:
                SetFlag(Convert.ToBoolean(((UInt16Value)other).Value2()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    /// <summary>
    /// The copy takes over both the flag and the tag.
    /// </summary>
    public override OperandBase Clone()
    {
        var copy = new BoolValue();

        copy.SetFlag(this.flag);
        copy.SetTag(GetTag());

        return copy;
    }
}
