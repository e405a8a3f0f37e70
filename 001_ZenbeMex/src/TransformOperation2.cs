/// <summary>
/// Takes six floats as an affine matrix, combines it with the current transform in prepend order,
/// and stores the result back.
/// </summary>
internal sealed class TransformOperation2 : OperationBase
{
	public TransformOperation2(BlockSource doc) : base(LayoutKind.Transform, doc, 6)
	{
	}
	protected override void ApplyTransform(ItemList<float> data)
	{
		TransformMatrix matrix = cqft().elmg().dsvs();
		matrix.elfp(new TransformMatrix(data[0], data[1], data[2], data[3], data[4], data[5]), System.Drawing.Drawing2D.MatrixOrder.Prepend);
		cqft().elmg().dsvs(matrix);
	}
}
