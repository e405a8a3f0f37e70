/*
 * Node carrying one int value, with the type code 23 passed to its base.
 */
using System;

internal sealed class IntegerTag : NodeBase3
{
	private int value;

	public IntegerTag()
		: base(23)
	{
	}

	public int Value()
	{
		return value;
	}

	public void Value(int newValue)
	{
		value = newValue;
	}

	public override Datum CopyFrom(Datum data)
	{
		// drei is applied before the type check, so a mismatched source still changes it before
		// ArgumentOutOfRangeException is thrown.
		drei(data.dreh());
		if (data.dreg() == 23)
		{
			Value(((IntegerTag)data).Value());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override Datum Clone()
	{
		IntegerTag integerTag = new IntegerTag();
		integerTag.Value(value);
		integerTag.drei(dreh());
		return integerTag;
	}
}
