/*
 * A value node that stores one 16-bit signed integer and registers kind code 26 with its base, the
 * same code CopyFrom uses to recognise another Int16Value. SetValue3 and CopyFrom bring in values
 * of other types, mostly by explicit casts, and Clone copies the number together with the tag.
 */
using System;

internal sealed class Int16Value : ValueNode
{
	private Int16 number;
	public Int16Value() : base(26)
	{
	}

	public Int16 GetValue()
	{
		return number;
	}

	public void SetValue(Int16 val)
	{
		number = val;
	}

	public override object Value21()
	{
		return this.GetValue();
	}

	public override void SetValue3(object value)
	{
		// Each boxed numeric type is unboxed to its exact type before the cast, because unboxing
		// to a different type fails. In an unchecked context an out-of-range integer keeps only
		// its low 16 bits, so Int32 70000 becomes 4464. Other types go through Convert.ToInt16,
		// which throws OverflowException when the value is out of range.
		if (value is Int32)
		    this.SetValue((Int16)(Int32)value);
		else if (value is Int64)
		    this.SetValue((Int16)(Int64)value);
		else if (value is UInt16)
		    this.SetValue((Int16)(UInt16)value);
		else if (value is UInt32)
		    this.SetValue((Int16)(UInt32)value);
		else if (value is UInt64)
		    this.SetValue((Int16)(UInt64)value);
		else if (value is Single)
		    this.SetValue((Int16)(Single)value);
		else if (value is Double)
		    this.SetValue((Int16)(Double)value);
		else
            this.SetValue(Convert.ToInt16(value));
	}

    public override ValueNode Clone()
    {
        Int16Value newObj = new Int16Value();
        newObj.SetValue(number);
        newObj.SetTag(this.GetTag());
        return newObj;
    }

	public override ValueNode CopyFrom(ValueNode source)
	{
        // The tag is copied first, so an unlisted kind still changes the tag before
        // ArgumentOutOfRangeException is thrown.
        this.SetTag(source.GetTag());
        switch (source.GetKindCode())
        {
            case 15:
                // Convert.ToByte turns the flag into 1 or 0, which then widens to Int16.
                this.SetValue(Convert.ToByte(((BooleanAttribute)source).IsEnabled()));
                break;
            case 12:
                this.SetValue((Int16)((ByteValue)source).GetNumber());
                break;
            case 17:
                this.SetValue((Int16)((SByteValue)source).GetValue());
                break;
            case 26:
                this.SetValue(((Int16Value)source).GetValue());
                break;
            case 1:
                this.SetValue((Int16)((SizeHolder)source).GetSize());
                break;
            case 13:
                this.SetValue((Int16)((Int64Variant)source).GetValue());
                break;
            case 19:
                this.SetValue(Convert.ToInt16((object)((EnumProperty)source).GetValue()));
                break;
            case 16:
                this.SetValue((Int16)((UInt16Variant)source).GetValue());
                break;
            case 3:
                this.SetValue((Int16)((UnsignedIntegerValue)source).GetValue());
                break;
            case 14:
                this.SetValue((Int16)((UlongValue)source).GetValue());
                break;
            case 8:
                this.SetValue((Int16)((NumberValue)source).GetNumber());
                break;
            case 22:
                this.SetValue((Int16)((FloatPropertyValue)source).Value20());
                break;
            case 0:
                // The handle is cast to Int32 first and then narrowed to Int16.
                this.SetValue((Int16)(Int32)((HandleValueNode)source).GetHandle());
                break;
            case 7:
                this.SetValue(Convert.ToInt16(((ObjectValue)source).GetValue()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
