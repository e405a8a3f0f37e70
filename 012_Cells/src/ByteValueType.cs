internal sealed partial class ByteValueType : ValueMatcher
{
	internal override ValueMatcher Extend(byte a)
	{
		return new ByteValueType(a, this);
	}

	internal ErrorValue GetKind()
	{
		// Bits 3 to 5 of flags (mask 0x38) select the error kind; for example, flags 0x18 gives
		// index 3.
		return ErrorValue.FromIndex((flags & 0x38) >> 3);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind4 GetErrorType()
	{
		return ValueKind4.Error;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 GetCellKind()
	{
		return ErrorValue.FromIndex((flags & 0x38) >> 3);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 GetValueType()
	{
		// When MatchesOthers is false, Empty2 is reported instead of the error kind.
		if (!MatchesOthers())
		{
			return ArgumentSentinels.Empty2;
		}
		return GetCellKind();
	}

	public override bool MatchesOperator(ValueKind11 a, object b)
	{
		if (a == ValueKind11.Error)
		{
			// Only for the Error operator is the operand taken as a byte code and tested by its
			// difference from this kind's code; any other operator falls back to MatchesOthers.
			return MatchesDifference((byte)b - GetKind().Code());
		}
		return MatchesOthers();
	}

	public override bool MatchesCell(Cell2 a)
	{
		if (a.IsFault())
		{
			return MatchesDifference(((ErrorValue)a).Code() - GetKind().Code());
		}
		return MatchesOthers();
	}

	public override bool IsEqualTo(Cell2 a)
	{
		return MatchesDifference(((ErrorValue)a).Code() - GetKind().Code());
	}

	public override int Distance(Cell2 a)
	{
		// This is a signed code difference, positive when a's code is above this kind's code.
		return ((ErrorValue)a).Code() - GetKind().Code();
	}

	public override int Compare(Cell2 a, Cell2 b)
	{
		return ((ErrorValue)a).Code() - ((ErrorValue)b).Code();
	}
}
