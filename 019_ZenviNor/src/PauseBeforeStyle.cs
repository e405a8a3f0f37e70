/// <summary>
/// Describes the pause-before property, which is not constant and defaults to Zero, and turns
/// parsed values into lengths.
/// </summary>
internal sealed class PauseBeforeStyle : OperandBuilder
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513269);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.PauseBefore;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Zero;
	}

	public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
	{
		// Kinds 23, 31 and 32 become a LengthValue with 2, 14 or 15 as its second argument. Any
		// other kind throws the error built from that kind.
		short kind = value.GetShortValue();
		if (kind == 23)
		{
			return new LengthValue(value.GetNumericValue(), 2);
		}
		if (kind == 31)
		{
			return new LengthValue(value.GetNumericValue(), 14);
		}
		if (kind == 32)
		{
			return new LengthValue(value.GetNumericValue(), 15);
		}
		throw CharTables.CreateShortError(value.GetShortValue());
	}
}
