/*
 * Holds a 16-bit signed value as one kind of CellBase variant. SetObjectValue and CopyFrom turn
 * other inputs into a short. Clone and CopyFrom also carry the aerh value over through aeri.
 */
using System;

internal sealed class Int16Variant : CellBase
{
	private short value;

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetObjectValue()
	{
		return GetValue();
	}

	public short GetValue()
	{
		return value;
	}

	public void SetValue(short newValue)
	{
		value = newValue;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetObjectValue(object value)
	{
		// These casts run unchecked in the default context. Out-of-range integers wrap, so an int
		// of 70000 becomes 4464, and in-range floating values are truncated toward zero. Types not
		// listed go through Convert.ToInt16, which throws on overflow.
		if (value is int num)
		{
			SetValue((short)num);
			return;
		}
		if (value is long num2)
		{
			SetValue((short)num2);
			return;
		}
		if (value is ushort num3)
		{
			SetValue((short)num3);
			return;
		}
		if (value is uint num4)
		{
			SetValue((short)num4);
			return;
		}
		if (value is ulong num5)
		{
			SetValue((short)num5);
			return;
		}
		if (value is float num6)
		{
			SetValue((short)num6);
			return;
		}
		if (value is double num7)
		{
			SetValue((short)num7);
			return;
		}
		SetValue(Convert.ToInt16(value));
	}

	public override CellBase Clone()
	{
		Int16Variant copy = new Int16Variant();
		copy.SetValue(value);
		copy.aeri(aerh());
		return copy;
	}

	public override CellBase CopyFrom(CellBase source)
	{
		aeri(source.aerh());
		// The source's aerg code picks the conversion. A code with no branch throws
		// ArgumentOutOfRangeException, and by then aeri has already been applied.
		switch (source.aerg())
		{
		case 15:
			// Codes 15, 19 and 7 go through Convert.ToInt16, which throws on overflow. The other
			// branches use unchecked casts.
			SetValue(Convert.ToInt16(((DecimsytaFennt)(object)source).GetValue()));
			break;
		case 12:
			SetValue((short)((ByteValue)(object)source).GetByte());
			break;
		case 17:
			SetValue((short)((SByteVariant)(object)source).apra());
			break;
		case 26:
			SetValue(((Int16Variant)(object)source).GetValue());
			break;
		case 1:
			SetValue((short)((ObjectVariant)(object)source).bynb());
			break;
		case 13:
			SetValue((short)((CharVariant)(object)source).atox());
			break;
		case 19:
			SetValue(Convert.ToInt16(((ReferenceVariant)(object)source).kcb()));
			break;
		case 16:
			SetValue((short)((SingleVariant)(object)source).aqjo());
			break;
		case 3:
			SetValue((short)((Int32Variant)(object)source).akap());
			break;
		case 14:
			SetValue((short)((Int64Variant)(object)source).baro());
			break;
		case 8:
			SetValue((short)((DoubleCell)(object)source).GetValue());
			break;
		case 22:
			SetValue((short)((UInt16Variant)(object)source).buef());
			break;
		case 0:
			// The value is narrowed to int first and then to short.
			SetValue((short)(int)((IntPtrVariant)(object)source).bles());
			break;
		case 7:
			SetValue(Convert.ToInt16(((ValueNode3)(object)source).Payload()));
			break;
		case 2:
		case 4:
		case 5:
		case 6:
		case 9:
		case 10:
		case 11:
		case 18:
		case 20:
		case 21:
		case 23:
		case 24:
		case 25:
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
