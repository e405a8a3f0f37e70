/*
 * Wraps a long as an OperandBase that can be read, set from an arbitrary object, cloned, and
 * assigned from other operand kinds. SetValue(object) converts ulong, float and double by explicit
 * casts and anything else through Convert.ToInt64. Assign passes obj.evh() to azl, then switches
 * on obj.azl() to cast obj to a concrete class and read its value as a long. Clone builds a new
 * instance with the same value and passes it this.evh() through azl.
 */
using System;

internal sealed partial class Int64Value : OperandBase
{
    public Int64Value(long value) : this()
    {
        this.value = value;
    }

    public long Value()
    {
        return this.value;
    }

    public void SetValue(long value)
    {
        this.value = value;
    }

    private long value;

    public override object GetValue()
    {
        return Value();
    }

    public override void SetValue(object value)
    {
        if (value is ulong)
        {
            // In an unchecked context, ulong values above long.MaxValue wrap to negatives instead
            // of throwing; for example, ulong.MaxValue becomes -1.
            SetValue((long)(ulong)value);
        }
        else if (value is float)
        {
            // Float and double casts truncate toward zero, so 2.9 gives 2, whereas Convert.ToInt64
            // would round it to 3.
            SetValue((long)(float)value);
        }
        else if (value is double)
        {
            SetValue((long)(double)value);
        }
        else
        {
            // Convert.ToInt64 returns 0 for null and throws for types it cannot convert or values
            // out of range.
            SetValue(Convert.ToInt64(value));
        }
    }

    public override OperandBase Clone()
    {
        Int64Value clone = new Int64Value();
        clone.SetValue(this.value);
        clone.azl(this.evh());
        return clone;
    }

    public override OperandBase Assign(OperandBase obj)
    {
        this.azl(obj.evh());
        // Each case casts obj to the class paired with that code, so a code that does not match
        // obj's real class throws InvalidCastException.
        switch (obj.azl())
        {
            case ne.gx: this.SetValue((long)Convert.ToByte(((BoolValue)obj).GetFlag())); break;
            case ne.hk: this.SetValue((long)((ByteValue)obj).ByteValue2()); break;
            case ne.ib: this.SetValue((long)((Int16Value)obj).GetValue6()); break;
            case ne.id: this.SetValue((long)((CountedItem)obj).cex()); break;
            case ne.hh: this.SetValue((long)((SByteValue)obj).GetSByte()); break;
            case ne.gj: this.SetValue((long)((UInt16Value)obj).Value2()); break;
            case ne.ge: this.SetValue((long)((UnsignedIntValue)obj).GetValue4()); break;
            case ne.hp: this.SetValue(((Int64Value)obj).Value()); break;
            case ne.ih: this.SetValue((long)((UnsignedLongValue)obj).GetValue5()); break;
            case ne.gr: this.SetValue(Convert.ToInt64(((EnumHolder)obj).yr())); break;
            case ne.hv: this.SetValue(Convert.ToInt64(((ValueCell)obj).GetValue3())); break;
            case ne.fm: this.SetValue((long)(IntPtr)((IntPtrOperand)obj).GetPointer()); break;
            // The UIntPtr path goes through ulong, so a value with the top bit set becomes
            // negative.
            case ne.io: this.SetValue((long)(ulong)(UIntPtr)((Cell2)obj).ahx()); break;
            case ne.ja: this.SetValue((long)((FloatValue)obj).GetFloatValue()); break;
            case ne.fz: this.SetValue((long)((FloatCell)obj).ccz()); break;
            // These codes and any unlisted code throw ArgumentOutOfRangeException, after the azl
            // call above has already run.
            case ne.fl:
            case ne.fn:
            case ne.fo:
            case ne.fp:
            case ne.fy:
            case ne.gh:
            case ne.gi:
            case ne.gw:
            case ne.im:
            case ne.jc:
            case ne.jd:
            case ne.jh:
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
