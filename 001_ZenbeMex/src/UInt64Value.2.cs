/*
 * Wraps a ulong as a Datum of kind 14 and converts values from boxed numbers and from other Datum
 * kinds. SetValue(object) casts common numeric types directly and sends the rest through
 * Convert.ToUInt64. Merge first takes the source's state, then picks the conversion by the
 * source's kind code.
 */
using System;

/// <summary>
/// Значение типа ulong.
/// </summary>
internal sealed class UInt64Value : Datum
{
	private ulong _value;

	public UInt64Value()
		: base(14)
	{
	}

	public ulong GetValue2()
	{
		return _value;
	}

	public void SetValue(ulong value)
	{
		_value = value;
	}

	public override object GetValue()
	{
		return GetValue2();
	}

	public override void SetValue(object value)
	{
		switch (value)
		{
		// These casts follow C#'s default unchecked rules: -1 becomes ulong.MaxValue and 3.9
		// becomes 3.
		case short value2:
			SetValue((ulong)value2);
			break;
		case int value3:
			SetValue((ulong)value3);
			break;
		case long value4:
			SetValue((ulong)value4);
			break;
		case float value5:
			SetValue((ulong)value5);
			break;
		case double value6:
			SetValue((ulong)value6);
			break;
		default:
			// Other types go through Convert.ToUInt64, which throws OverflowException for negative
			// or too large numbers instead of wrapping.
			SetValue(Convert.ToUInt64(value));
			break;
		}
	}

	public override Datum Clone()
	{
		UInt64Value copy = new UInt64Value();
		copy.SetValue(_value);
		copy.SetState(GetState());
		return copy;
	}

	public override Datum Merge(Datum source)
	{
		// The state is copied before the switch, so it is already replaced if an unknown kind
		// throws below.
		SetState(source.GetState());
		switch (source.GetKind())
		{
		case 15:
			SetValue((ulong)Convert.ToByte(((ByteVariant)source).GetByteValue()));
			break;
		case 12:
			SetValue((ulong)((Int16Variant)source).GetInt16Value());
			break;
		case 26:
			SetValue((ulong)((Int64Variant)source).GetInt64Value());
			break;
		case 1:
			SetValue((ulong)((SByteVariant)source).GetSByteValue());
			break;
		case 17:
			SetValue((ulong)((Int32Variant)source).GetInt32Value());
			break;
		case 16:
			SetValue((ulong)((UInt16Variant)source).GetUInt16Value());
			break;
		case 3:
			SetValue((ulong)((SingleVariant)source).GetSingleValue());
			break;
		case 13:
			SetValue((ulong)((DecimsytaFennt)source).GetDecimalValue());
			break;
		// Kind 14 is this same type, matching the code given to the base constructor.
		case 14:
			SetValue(((UInt64Value)source).GetValue2());
			break;
		case 19:
			SetValue(Convert.ToUInt64(((EnumValueWrapper)source).GetEnumValue()));
			break;
		case 7:
			SetValue(Convert.ToUInt64(((ArrayReference)source).GetTarget()));
			break;
		case 0:
			SetValue((ulong)(long)((NativeIntValue)source).Pointer());
			break;
		case 20:
			SetValue((ulong)((NativeIntegerValue)source).GetValue3());
			break;
		case 22:
			SetValue((ulong)((DateTimeVariant)source).GetTicks());
			break;
		case 8:
			SetValue((ulong)((CharVariant)source).GetCharValue());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
