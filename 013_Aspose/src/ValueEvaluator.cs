/// <summary>
/// Packs the two code points into a BlockPosition and unboxes cniFd's result as a double.
/// </summary>
internal sealed class ValueEvaluator : EvaluatorBase
{
	public double Evaluate(int codePoint, int leftCodePoint)
	{
		BlockPosition position = new BlockPosition(codePoint, leftCodePoint);
		return (double)(object)cniFd(position);
	}
}
