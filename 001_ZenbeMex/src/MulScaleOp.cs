/// <summary>
/// Combines two values by keeping the first, averaging, taking the second, or taking their
/// difference; the flag goes to the base.
/// </summary>
internal sealed class MulScaleOp : ScaleOperation
{
	public MulScaleOp(bool flag) : base(flag) { }
	protected override float Fold(float first, float second) { return first; }
	protected override float Spread(float first, float second) { return (first + second) / 2f; }
	protected override float Shift(float first, float second) { return second; }
	protected override float Stretch(float first, float second) { return second - first; }
}
