internal sealed partial class MergeOptions2
{
	/// <summary>
	/// These are the three choices; the constructor hands the chosen one to SetBehavior.
	/// </summary>
	internal enum MergeBehavior
	{
		Prohibit,
		MergeDifferent,
		MergeLastWins
	}

	private MergeBehavior behavior;

	public MergeOptions2(MergeBehavior mergeBehavior)
	{
		SetBehavior(mergeBehavior);
	}
}
