/*
 * A cell value holding a single int, filled from boxed numbers or from other cell kinds. Explicit
 * casts truncate fractions, while values handed to Convert.ToInt32 are rounded.
 */
using System;

internal sealed partial class ObjectVariant : CellBase
{
	private int number;

	public ObjectVariant(int value)
		: this()
	{
		number = value;
	}

	public int Number()
	{
		return number;
	}

	public void Number(int value)
	{
		number = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object Variant()
	{
		return Number();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void Variant(object value)
	{
		// Double and float are cast, so 3.7 becomes 3. Decimals, strings and other values go
		// through Convert.ToInt32, so 3.7m becomes 4 and null becomes 0.
		int converted = ((value is ushort) ? ((ushort)value) : ((value is uint) ? ((int)(uint)value) : ((value is long) ? ((int)(long)value) : ((value is ulong) ? ((int)(ulong)value) : ((value is float) ? ((int)(float)value) : ((!(value is double)) ? Convert.ToInt32(value) : ((int)(double)value)))))));
		Number(converted);
	}

	public override CellBase Clone()
	{
		ObjectVariant clone = new ObjectVariant();
		clone.Number(number);
		// The clone also carries the aerh value, so it matches the source in more than the number.
		clone.aeri(aerh());
		return clone;
	}

	public override CellBase AssignFrom(CellBase source)
	{
		// aerh is copied before the kind is checked, so an unknown kind throws after this object
		// has already been changed.
		aeri(source.aerh());
		int kind = source.aerg();
		// Kind 15 passes through Convert.ToInt32, so a decimal that rounds outside the int range throws
		// OverflowException.
		int value = kind switch
		{
			12 => ((ByteValue)source).GetByte(), 
			0 => (int)((IntPtrVariant)source).GetHandle(), 
			1 => ((ObjectVariant)source).Number(), 
			3 => (int)((Int32Variant)source).akap(), 
			13 => Convert.ToInt32(((CharVariant)source).atox()), 
			20 => (int)(uint)((UIntPtrVariant)source).bbsq(), 
			15 => Convert.ToInt32(((DecimsytaFennt)source).GetValue()), 
			17 => ((SByteVariant)source).apra(), 
			22 => (int)((UInt16Variant)source).buef(), 
			16 => ((SingleVariant)source).aqjo(), 
			26 => ((Int16Variant)source).GetValue(), 
			19 => Convert.ToInt32(((ReferenceVariant)source).kcb()), 
			14 => (int)((Int64Variant)source).baro(), 
			8 => (int)((DoubleCell)source).GetValue(), 
			7 => Convert.ToInt32(((ValueNode3)source).Payload()), 
			_ => throw new ArgumentOutOfRangeException(), 
		};
		Number(value);
		return this;
	}
}
