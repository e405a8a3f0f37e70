/*
 * A serializable data node that holds one float and exposes it through IConvertible conversions to
 * Single, Double and Int32. The value is set only in the constructors, so an instance never
 * changes, and Clone returns a new node with the same value.
 */
using System;

[Configuration(FormatKind.Serializable)]
internal class SingleValue : DataNode, IConvertible
{
    private float value;

    /// <summary>
    /// Narrows the value to float, so precision is lost: 0.1 reads back as about 0.100000001
    /// through GetDoubleValue.
    /// </summary>
    public SingleValue(double value)
        : this((float)value)
    {
    }

    public SingleValue(float value)
    {
        this.Value = value;
    }

    [Serialized]
    public float Value
    {
        get
        {
            return this.value;
        }

        private set
        {
            this.value = value;
        }
    }

    public double GetDoubleValue()
    {
        return Value;
    }

    public int GetIntValue()
    {
        // Truncates toward zero, so 2.9 gives 2 and -2.9 gives -2. NaN or a value outside the int
        // range gives an unspecified result in an unchecked context.
        return (int)GetDoubleValue();
    }

    public override DataNode Clone()
    {
        return new SingleValue(Value);
    }

    public System.TypeCode GetTypeCode()
    {
        return TypeCode.Single;
    }

    public float ToSingle(IFormatProvider provider)
    {
        return Value;
    }

    public double ToDouble(IFormatProvider provider)
    {
        return GetDoubleValue();
    }

    public int ToInt32(IFormatProvider provider)
    {
        return GetIntValue();
    }

    public bool ToBoolean(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public byte ToByte(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public char ToChar(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public DateTime ToDateTime(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public decimal ToDecimal(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public short ToInt16(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public long ToInt64(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public sbyte ToSByte(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public string ToString(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public object ToType(Type conversionType, IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public ushort ToUInt16(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public uint ToUInt32(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }

    public ulong ToUInt64(IFormatProvider provider)
    {
        throw new NotImplementedException();
    }
}
