/// <summary>
/// A format rule that adds its adjustment to a value only when the mode is 2, returns every other
/// value unchanged, and writes the adjustment out under a fixed label.
/// </summary>
internal sealed class AdjustableValueRule : BaseFormat
{
	public AdjustableValueRule()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override BlendMode GetKind()
	{
		return ((BlendMode)5);
	}

	protected override AdjusterBase Clone()
	{
		return new AdjustableValueRule();
	}

	protected override double ApplyScale(double value, int mode)
	{
		// With an adjustment of 3, mode 2 turns 10 into 13, while mode 1 returns 10.
		if (mode != 2)
		{
			return value;
		}
		return ((value + GetAdjustment()));
	}

	public override void WriteEntry(string name, IDocumentContext2 context)
	{
		AdjusterBase.WriteAdjustment(StringTable2.Lookup(-2076800803), name, GetAdjustment(), context);
	}
}
