/*
 * Holds one ushort operand and converts other values into it. SetValue narrows boxed numbers with
 * explicit casts. Assign chooses a conversion from the source operand's azl() code. Clone and
 * Assign both copy the evh() value onto the target.
 */
using System;

internal sealed class UInt16Value : OperandBase
{
	ushort _value;

	public ushort Value2()
	{
		return _value;
	}

	public void Value(ushort value)
	{
		_value = value;
	}

	public override object GetValue() { return Value2(); }

	public override void SetValue(object value)
	{
		// The explicit casts narrow without a range check in the default unchecked context: -1
		// becomes 65535, 70000 becomes 4464, and 3.9 becomes 3.
		if (value is short)
		{
			Value((ushort)(Int16)value);
		}
		else if (value is Int32)
		{
			Value((ushort)(Int32)value);
		}
		else if (value is Int64)
		{
			Value((ushort)(Int64)value);
		}
		else if (value is uint)
		{
			Value((ushort)(uint)value);
		}
		else if (value is ulong)
		{
			Value((ushort)(ulong)value);
		}
		else if (value is float)
		{
			Value((ushort)(float)value);
		}
		else if (value is double)
		{
			Value((ushort)(double)value);
		}
		else
		{
			// Every other type, including ushort itself, goes through Convert.ToUInt16, which
			// checks the range and throws OverflowException instead of wrapping.
			Value(System.Convert.ToUInt16(value));
		}
	}

	public override OperandBase Clone()
	{
		UInt16Value result = new UInt16Value();
		result.Value(_value);
		result.azl(evh());
		return result;
	}

	public override OperandBase Assign(OperandBase id)
	{
		// The evh() value is copied before the switch, so a source with an unknown code has
		// already changed it when the exception is thrown.
		azl(id.evh());

		switch ((int)id.azl())
		{
			case 15:
				// Convert.ToByte maps true to 1 and false to 0.
				Value((ushort)System.Convert.ToByte(((BoolValue)id).GetFlag()));
				break;
			case 12:
				Value((ushort)((ByteValue)id).ByteValue2());
				break;
			case 26:
				Value((ushort)((Int16Value)id).GetValue6());
				break;
			case 1:
				Value((ushort)((CountedItem)id).cex());
				break;
			case 17:
				Value((ushort)((SByteValue)id).GetSByte());
				break;
			case 16:
				Value(((UInt16Value)id).Value2());
				break;
			case 3:
				Value((ushort)((UnsignedIntValue)id).GetValue4());
				break;
			case 13:
				Value((ushort)((Int64Value)id).Value());
				break;
			case 14:
				Value((ushort)((UnsignedLongValue)id).GetValue5());
				break;
			case 19:
				// This case and the one at code 7 go through Convert.ToUInt16 and are
				// range-checked, while the other cases cast directly.
				Value(System.Convert.ToUInt16(((EnumHolder)id).yr()));
				break;
			case 7:
				Value(System.Convert.ToUInt16(((ValueCell)id).GetValue3()));
				break;
			case 0:
				Value((ushort)(int)((IntPtrOperand)id).GetPointer());
				break;
			case 20:
				Value((ushort)(uint)((Cell2)id).ahx());
				break;
			case 22:
				Value((ushort)((FloatValue)id).GetFloatValue());
				break;
			case 8:
				Value((ushort)((FloatCell)id).ccz());
				break;
			default:
				throw new System.ArgumentOutOfRangeException();
		}

		return this;
	}
}
