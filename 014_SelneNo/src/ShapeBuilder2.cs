/// <summary>
/// Static helpers that append path elements to the journal list of the cursor's block holder,
/// tracking the current point in the holder's mode. Absolute moves replace that point and relative
/// moves add offsets to it. Curve offsets chain, so from (10,0) with offsets (1,1), (2,0) and (0,3)
/// the points are (11,1), (13,1) and (13,4). The unmapped point is stored, while each added element
/// gets coordinates passed through okh. AddLineSegmentFromStart searches backward for the latest
/// EllipseSpec and appends a DoublePoint4 at its btza and btzb values, returning null and adding
/// nothing if there is none.
/// </summary>
internal sealed class ShapeBuilder2
{
	public static EllipseSpec AddRelativeStartPoint(IDocumentParts cursor, double dx, double dy)
	{
		ComponentHolder2 holder = cursor.GetBlocks().buwu();
		double offsetX = dx;
		double offsetY = dy;
		holder.SetMode(new DoublePoint(holder.GetMode().GetX() + offsetX, holder.GetMode().GetY() + offsetY));
		double mappedX = default(double);
		double mappedY = default(double);
		holder.GetCache().okh(holder.GetMode().GetX(), holder.GetMode().GetY(), out mappedX, out mappedY);
		EllipseSpec item = new EllipseSpec(mappedX, mappedY);
		holder.GetJournal().byfd().Add(item);
		return item;
	}

	public static Size2D AddPathPoint(IDocumentParts cursor, double x, double y)
	{
		ComponentHolder2 holder = cursor.GetBlocks().buwu();
		double pointX = x;
		double pointY = y;
		holder.SetMode(new DoublePoint(pointX, pointY));
		double mappedX = default(double);
		double mappedY = default(double);
		holder.GetCache().okh(holder.GetMode().GetX(), holder.GetMode().GetY(), out mappedX, out mappedY);
		Size2D item = new Size2D(mappedX, mappedY);
		holder.GetJournal().byfd().Add(item);
		return item;
	}

	public static Size2D AddRelativePathPoint(IDocumentParts cursor, double dx, double dy)
	{
		ComponentHolder2 holder = cursor.GetBlocks().buwu();
		double offsetX = dx;
		double offsetY = dy;
		holder.SetMode(new DoublePoint(holder.GetMode().GetX() + offsetX, holder.GetMode().GetY() + offsetY));
		double mappedX = default(double);
		double mappedY = default(double);
		holder.GetCache().okh(holder.GetMode().GetX(), holder.GetMode().GetY(), out mappedX, out mappedY);
		Size2D item = new Size2D(mappedX, mappedY);
		holder.GetJournal().byfd().Add(item);
		return item;
	}

	public static BezierCurve4 AddCurveSegment(IDocumentParts cursor, double dx1, double dy1, double dx2, double dy2, double dx3, double dy3)
	{
		ComponentHolder2 holder = cursor.GetBlocks().buwu();
		double startX = holder.GetMode().GetX();
		double startY = holder.GetMode().GetY();
		double firstX = startX + dx1;
		double firstY = startY + dy1;
		double secondX = firstX + dx2;
		double secondY = firstY + dy2;
		double endX = secondX + dx3;
		double endY = secondY + dy3;
		holder.SetMode(new DoublePoint(endX, endY));
		double mappedFirstX = default(double);
		double mappedFirstY = default(double);
		holder.GetCache().okh(firstX, firstY, out mappedFirstX, out mappedFirstY);
		double mappedSecondX = default(double);
		double mappedSecondY = default(double);
		holder.GetCache().okh(secondX, secondY, out mappedSecondX, out mappedSecondY);
		double mappedEndX = default(double);
		double mappedEndY = default(double);
		holder.GetCache().okh(endX, endY, out mappedEndX, out mappedEndY);
		BezierCurve4 curve = new BezierCurve4(mappedFirstX, mappedFirstY, mappedSecondX, mappedSecondY, mappedEndX, mappedEndY);
		holder.GetJournal().byfd().Add(curve);
		return curve;
	}

	internal static DoublePoint4 AddLineSegmentFromStart(IDocumentParts cursor)
	{
		ComponentHolder2 holder = cursor.GetBlocks().buwu();
		DoublePoint4 point = null;
		for (int index = holder.GetJournal().byfd().Count - 1; index >= 0; index--)
		{
			if (holder.GetJournal().byfd()[index] is EllipseSpec)
			{
				EllipseSpec start = (EllipseSpec)holder.GetJournal().byfd()[index];
				point = new DoublePoint4(start.btza(), start.btzb());
				holder.GetJournal().byfd().Add((DrawingObject)point);
				break;
			}
		}
		return point;
	}
}
