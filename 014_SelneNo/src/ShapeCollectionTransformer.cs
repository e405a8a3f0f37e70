/// <summary>
/// Edits a shared list of path items in place. MoveTo adds an offset to the coordinates of every
/// Point2D, MutablePoint, TriangleBounds and ClosePathSegment item; for ClosePathSegment it reads
/// through axak/axam and writes through axal/axan. DrawPath replaces each such coordinate pair with
/// the result of the matrix's 2×2 part, using M11, M12, M21 and M22 only, so no translation is
/// applied. For example, with M11=0, M12=-1, M21=1 and M22=0, the point (2,3) becomes (-3,2). Items
/// of any other type are left untouched by both methods. GetBounds returns the same list object it
/// was given, so every holder of that list sees the changes.
/// </summary>
internal sealed class ShapeCollectionTransformer : IDrawingSurface
{
	private CloneableItemList operations;

	public ShapeCollectionTransformer(CloneableItemList operations)
	{
		this.operations = operations;
	}
	public CloneableItemList GetBounds()
	{
		return this.operations;
	}

	public void MoveTo(double x, double y)
	{
		foreach (ICloneablePath operation in this.operations.GetItems())
        {
            if (operation is Point2D)
            {
                Point2D op = (Point2D)operation;
                op.SetX(op.GetX() + x);
                op.SetY(op.GetY() + y);
            }
            else if (operation is MutablePoint)
            {
                MutablePoint op = (MutablePoint) operation;
                op.SetX(op.GetX() + x);
                op.SetY(op.GetY() + y);
            }
            else if (operation is TriangleBounds)
            {
                TriangleBounds op = (TriangleBounds) operation;
                op.SetX1(op.GetX1() + x);
                op.SetY1(op.GetY1() + y);

                op.SetX2(op.GetX2() + x);
                op.SetY2(op.GetY2() + y);

                op.SetX3(op.GetX3() + x);
                op.SetY3(op.GetY3() + y);
            }
            else if (operation is ClosePathSegment)
            {
                ClosePathSegment op = (ClosePathSegment) operation;
                op.axal(op.axak() + x);
                op.axan(op.axam() + y);
            }
		}
	}

    public void DrawPath(AffineMatrix3 matrix)
    {
		foreach (ICloneablePath operation in this.operations.GetItems())
        {
            double cpx;
            double cpy;

            if (operation is Point2D)
            {
                Point2D op = (Point2D)operation;

                TransformPoint(op.GetX(), op.GetY(), matrix, out cpx, out cpy);

                op.SetX(cpx); 
                op.SetY(cpy);
            }
            else if (operation is MutablePoint)
            {
                MutablePoint op = (MutablePoint)operation;

                TransformPoint(op.GetX(), op.GetY(), matrix, out cpx, out cpy);

                op.SetX(cpx);
                op.SetY(cpy);
            }
            else if (operation is TriangleBounds)
            {
                TriangleBounds op = (TriangleBounds)operation;

                TransformPoint(op.GetX1(), op.GetY1(), matrix, out cpx, out cpy);

                op.SetX1(cpx);
                op.SetY1(cpy);

                TransformPoint(op.GetX2(), op.GetY2(), matrix, out cpx, out cpy);

                op.SetX2(cpx);
                op.SetY2(cpy);

                TransformPoint(op.GetX3(), op.GetY3(), matrix, out cpx, out cpy);

                op.SetX3(cpx);
                op.SetY3(cpy);
            }
            else if (operation is ClosePathSegment)
            {
                ClosePathSegment op = (ClosePathSegment)operation;

                TransformPoint(op.axak(), op.axam(), matrix, out cpx, out cpy);
                op.axal(cpx);
                op.axan(cpy);
            }
		}
	}

    private static void TransformPoint(double baseX, double baseY, AffineMatrix3 matrix, out double finalX, out double finalY)
    {
        finalX = baseX * matrix.GetM11() + baseY * matrix.GetM12();
        finalY = baseX * matrix.GetM21() + baseY * matrix.GetM22();
    }
}
