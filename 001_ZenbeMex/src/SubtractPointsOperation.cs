/// <summary>
/// Replaces the top two stack values with their difference, subtracting the value popped first:
/// pushing 7 and then 3 leaves 4.
/// </summary>
internal sealed class SubtractPointsOperation : ApplierBase
{
	public static readonly SubtractPointsOperation Instance = new SubtractPointsOperation();

	public override void Apply(DecodeState state)
	{
		BigNumber right = state.PopValue();
		BigNumber left = state.PopValue();
		state.PushValue(new BigNumber(left.GetValue().Subtract(right.GetValue())));
	}
}
