/*
 * Wraps a uint that can be set from values of other types. SetValue casts short, int, long, ulong,
 * float and double directly and passes any other type to Convert.ToUInt32. Merge converts the
 * value of another wrapper according to its kind. Clone copies both the value and the target type.
 */
using System;

internal sealed class UIntValue : ValueWrapper
{
	private uint value;

	public uint Value()
	{
		return value;
	}

	public void Value(uint newValue)
	{
		value = newValue;
	}

	public override object GetValue()
	{
		return Value();
	}

	public override void SetValue(object a)
	{
		// In an unchecked context the casts wrap or truncate: an int of -1 gives 4294967295 and a
		// double 3.7 gives 3. The default branch goes through Convert.ToUInt32, which throws
		// OverflowException on a negative value and rounds a decimal 3.7 to 4.
		switch (a)
		{
		case short num6:
			Value((uint)num6);
			break;
		case int num5:
			Value((uint)num5);
			break;
		case long num4:
			Value((uint)num4);
			break;
		case ulong num3:
			Value((uint)num3);
			break;
		case float num2:
			Value((uint)num2);
			break;
		case double num:
			Value((uint)num);
			break;
		default:
			Value(Convert.ToUInt32(a));
			break;
		}
	}

	public override ValueWrapper Clone()
	{
		UIntValue obj = new UIntValue();
		obj.Value(value);
		obj.SetTargetType(GetTargetType());
		return obj;
	}

	public override ValueWrapper Merge(ValueWrapper other)
	{
		// The target type is taken from other even when its kind then throws.
		SetTargetType(other.GetTargetType());
		switch (other.GetKind())
		{
		case ooi.dk:
		case ooi.dl:
		case ooi.dn:
		case ooi.dy:
		case ooi.dz:
		case ooi.ea:
		case ooi.eh:
		case ooi.el:
		case ooi.en:
		case ooi.eo:
		case ooi.ep:
			// These kinds, and any kind not listed, throw ArgumentOutOfRangeException.
			throw new ArgumentOutOfRangeException();
		case ooi.dq:
			// A bool becomes 0 or 1.
			Value(Convert.ToByte(((BoolValueOption)other).Value()));
			break;
		case ooi.ds:
			Value((uint)((ByteVariant)other).ByteValue());
			break;
		case ooi.dv:
			Value((uint)((DoubleSource)other).bclk());
			break;
		case ooi.dj:
			Value((uint)((IntegerValue)other).Value());
			break;
		case ooi.ej:
			Value((uint)((SignedByteValue)other).GetValue5());
			break;
		case ooi.ei:
			Value((uint)((UInt16Value)other).GetValue10());
			break;
		case ooi.dm:
			Value(((UIntValue)other).Value());
			break;
		case ooi.et:
			Value((uint)((LongValue)other).GetValue4());
			break;
		case ooi.eu:
			Value((uint)((UnsignedLongValue)other).GetValue7());
			break;
		case ooi.ek:
			Value(Convert.ToUInt32(((EnumWrapper)other).raa()));
			break;
		case ooi.dp:
			Value(Convert.ToUInt32(((ValueHolder7)other).GetValue8()));
			break;
		case ooi.dr:
			Value((uint)(int)((HandleValue)other).GetHandle());
			break;
		case ooi.em:
			Value((uint)((NativeUnsignedValue)other).GetValue3());
			break;
		case ooi.eq:
			Value((uint)((FloatValue)other).GetValue9());
			break;
		case ooi.du:
			Value((uint)((NumberValue)other).GetValue11());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		// Returns this instance, changed in place, not a copy.
		return this;
	}
}
