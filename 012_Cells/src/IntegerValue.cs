/// <summary>
/// Cell value holding one int: RawValue and IntValue return it, Text formats it with
/// ColorCodec.agrl, and CopyFrom and Matches run the base step first, then copy or compare other's
/// IntValue.
/// </summary>
internal sealed class IntegerValue : CellValue5
{
	internal
		int
		Value
	;

	internal
		IntegerValue(int
			value)
	{
		this.Value = value;
	}

	internal override object
		RawValue()
	{
		return this.Value;
	}

	internal
		override string
		Text()
	{
		return ColorCodec.agrl(this.Value);
	}

	internal
		override ValueKind6
		Kind()
	{
		return ValueKind6.Integer;
	}

	internal
		override int
		IntValue()
	{
		return this.Value;
	}

	internal
		override void
		CopyFrom(CellValue5
			other)
	{
		base.CopyFrom(other);
		this.Value = other.IntValue();
	}

	internal
		override bool
		Matches(CellValue5
			other)
	{
		if (base.Matches(other))
		{
			return this.Value == other.IntValue();
		}

		return false;
	}
}
