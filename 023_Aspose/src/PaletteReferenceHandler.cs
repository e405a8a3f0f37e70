/// <summary>
/// Swaps an operand that a lookup maps to a palette index for that entry's color from the pattern,
/// moving the index past it.
/// </summary>
internal sealed class PaletteReferenceHandler : Item5
{
	private lk pattern;

	private StreamRecord record;

	internal PaletteReferenceHandler(lk pattern, StreamRecord record)
	{
		this.pattern = pattern;
		this.record = record;
	}

	private bool ReplaceOperand(OffsetModifiers modifiers, ref int index, int colorIndex)
	{
		// With mit() equal to 4, indices 0 to 3 pass and 4 throws DataFormatException.
		if (colorIndex > this.pattern.mit() - 1)
		{
			throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405642698), this.pattern.JWiFd()));
		}
		modifiers.d()[index] = new Rk((AccessFlag)new ValueWrapper(this.pattern.miu()[colorIndex]));
		index = index + 1;
		return true;
	}

	public bool ProcessOperand(OffsetModifiers modifiers, ref int index)
	{
		int colorIndex = this.pattern.d().jhu(modifiers.d(index).d());
		// A result of -1 means no match: the operand stays unchanged and index is not advanced.
		if (colorIndex == -1)
		{
			return false;
		}
		return this.ReplaceOperand(modifiers, ref index, colorIndex);
	}
}
