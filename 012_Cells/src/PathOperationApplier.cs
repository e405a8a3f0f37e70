/*
 * Folds the packed entries from BigMath.kve over a point, starting from the last entry.
 */
using Aspose.Cells.GridDesktop;

#region PathOperationApplier

internal sealed class PathOperationApplier : BinaryOperationBase
{
	protected override IPoint ApplyOperations(IPoint point, BigNumber2 value)
	{
		IPoint result;
		int i;
		int[] indices = BigMath.kve(value);
		IPoint basePoint = point.brrd();
		IPoint negatedPoint = basePoint.kyo();
		result = point.brqt().ltx();
		i = indices.Length;
		while ((i -= 1) >= 0)
		{
			int n = indices[i];
			// The arithmetic shift keeps the sign: 0xFFFF0003 gives j = -1, which picks the
			// negated point, and k = 3.
			int j = n >> 16;
			int k = n & 0xFFFF;
			result = result.kyn(j < 0 ? negatedPoint : basePoint);
			result = result.kyl(k);
		}
		return result;
	}
}

#endregion
