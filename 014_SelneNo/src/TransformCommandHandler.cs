/*
 * Operator handlers for transforms: two of them push a default TransformMatrix onto the operand
 * stack or set it as the current transform in the state from GetPsState. The other four call ckkf
 * with one of two MatrixUtil point mappings and a reversed flag.
 */
using System.Drawing;

internal sealed partial class TransformCommandHandler : OperationBase
{
	private delegate PointF PointTransform(TransformMatrix matrix, float x, float y);

	/// <summary>
	/// Delegates are created on first use and kept in static fields so later calls reuse them. If
	/// two first calls run at once, each may build a delegate; the one stored last is kept, and
	/// both wrap the same method.
	/// </summary>
	private static class TransformCache
	{
		public static PointTransform PrimaryTransform;

		public static PointTransform SecondaryTransform;
	}

	public void PushIdentityTransform()
	{
		GetOperands().Push(MatrixUtil.ToObjectArray(new TransformMatrix()));
	}

	public void ResetTransform()
	{
		GetPsState().CurrentTransform = new TransformMatrix();
	}

	public void ApplyPrimaryTransform()
	{
		PointTransform transform = TransformCache.PrimaryTransform;
		if (transform == null)
		{
			transform = new PointTransform(MatrixUtil.TransformPoint);
			TransformCache.PrimaryTransform = transform;
		}

		ckkf(transform, false);
	}

	public void ApplySecondaryTransform()
	{
		PointTransform transform = TransformCache.SecondaryTransform;
		if (transform == null)
		{
			transform = new PointTransform(MatrixUtil.TransformPointInverse);
			TransformCache.SecondaryTransform = transform;
		}

		ckkf(transform, false);
	}

	public void ApplyPrimaryTransformReversed()
	{
		PointTransform transform = TransformCache.PrimaryTransform;
		if (transform == null)
		{
			transform = new PointTransform(MatrixUtil.TransformPoint);
			TransformCache.PrimaryTransform = transform;
		}

		ckkf(transform, true);
	}

	public void ApplySecondaryTransformReversed()
	{
		PointTransform transform = TransformCache.SecondaryTransform;
		if (transform == null)
		{
			transform = new PointTransform(MatrixUtil.TransformPointInverse);
			TransformCache.SecondaryTransform = transform;
		}

		ckkf(transform, true);
	}
}
