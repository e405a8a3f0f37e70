/// <summary>
/// Computes exponent times a point by a Montgomery ladder, one add and one doubling per bit with
/// the pair's difference kept equal to the point; exponent 5 yields 5P.
/// </summary>
internal sealed class ExponentiationOperation : BinaryOperationBase
{
	protected override IPoint ApplyPower(IPoint point, BigNumber2 exponent)
	{
		IPoint[] array = new IPoint[]
		{
			point.GetCurve().GetInfinity(),
			point
		};
		int num = exponent.GetBitLength();
		while ((num = num - 1) >= 0)
		{
			bool flag = exponent.TestBit(num);
			int num2 = flag ? 1 : 0;
			int num3 = 1 - num2;
			array[num3] = array[num3].Add(array[num2]);
			array[num2] = array[num2].Twice();
		}
		return array[0];
	}
}
