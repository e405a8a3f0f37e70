/*
 * Wraps a single float as a Copyable with type code 22 and can take its value from many other
 * Copyable kinds by numeric conversion. CopyFrom picks the conversion from the source's type code.
 * Both Clone and CopyFrom carry over the lfv() value as well as the number.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class FloatItem : Copyable
{
    private float value;

    public FloatItem()
        : base(22)
    {
    }

    public float GetValue()
    {
        return value;
    }

    public void SetValue(float newValue)
    {
        value = newValue;
    }

    [SpecialName]
    public override object GetObject()
    {
        return GetValue();
    }

    [SpecialName]
    public override void SetObject(object newValue)
    {
        // Convert.ToSingle parses strings with the current culture and returns 0 for null.
        SetValue(Convert.ToSingle(newValue));
    }

    public override Copyable Clone()
    {
        FloatItem item = new FloatItem();
        item.SetValue(value);
        item.d(lfv());
        return item;
    }

    public override Copyable CopyFrom(Copyable source)
    {
        // Runs before the switch, so even a rejected source has already passed on its lfv() value.
        this.d(source.lfv());
        // Each case casts the source to the class paired with its code, so a source whose code and
        // class disagree fails with InvalidCastException. Integer values wider than 24 bits can
        // lose precision, e.g. 16777217 becomes 16777216.
        switch (source.d())
        {
            case 22:
                SetValue(((FloatItem)source).GetValue());
                return this;
            case 12:
                SetValue((float)((IntegerValue)source).d());
                return this;
            case 26:
                SetValue((float)((Int32Holder)source).d());
                return this;
            case 1:
                SetValue((float)((NativeValueByte)source).d());
                return this;
            case 13:
                SetValue((float)((NativeValueShort)source).d());
                return this;
            case 17:
                SetValue((float)((Int16Holder)source).d());
                return this;
            case 16:
                SetValue((float)((UInt16Holder)source).d());
                return this;
            case 3:
                SetValue((float)((UInt32Value)source).GetValue());
                return this;
            case 14:
                SetValue((float)((UInt64Holder)source).d());
                return this;
            case 8:
                SetValue((float)((ByteHolder)source).d());
                return this;
            case 19:
                SetValue(Convert.ToSingle(((ConvertibleValue)source).d()));
                return this;
            case 7:
                SetValue(Convert.ToSingle(((ArrayHolder)source).d()));
                return this;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
