/// <summary>
/// Element variant that always allows merging and always reports a fixed count of nine.
/// </summary>
internal sealed class FlagProvider : ElementBase2
{
	public FlagProvider()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool CanMerge()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetCount()
	{
		return 9;
	}
}
