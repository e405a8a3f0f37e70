/*
 * Converts a System.Drawing GraphicsPath into a SelneNo GraphicsPath by walking its points and
 * types once. Each start point begins a new figure.
 */
using SelneNo;
using SelneNo.Shapes;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
using PathPointType = System.Drawing.Drawing2D.PathPointType;
using PointF = SelneNo.PointF;

internal static class PathConverter2
{
	public static SelneNo.GraphicsPath ConvertGraphicsPath(GraphicsPath source)
	{
		SelneNo.GraphicsPath result = new SelneNo.GraphicsPath();
		Figure figure = null;
		PointF[] array = new PointF[4];
		int count = 0;
		int index = 0;
		while (index < source.PointCount)
		{
			PointF point = new PointF(source.PathPoints[index].X, source.PathPoints[index].Y);
			PathPointType pointType = (PathPointType)source.PathTypes[index];
			if (pointType == PathPointType.Start)
			{
				figure = new Figure();
				result.AddFigure(figure);
				count = 0;
				array[count++] = point;
			}
			else if ((pointType & PathPointType.Line) == PathPointType.Line)
			{
				// Bezier (3) includes the Line bit (1), so Bezier points pass the outer test.
				// Every fourth collected point emits a curve, and its end point seeds the next
				// curve.
				if ((pointType & PathPointType.Bezier) == PathPointType.Bezier)
				{
					array[count++] = point;
					if (count == 4)
					{
						figure.AddShape(new BezierShape(array));
						array[0] = point;
						count = 1;
					}
				}
				else
				{
					figure.AddShape(new PolygonShape(new PointF[2]
					{
						array[0],
						point
					}));
					array[0] = point;
					count = 1;
				}
				// Marks the figure closed and forgets it, so a new start point is needed before
				// more shapes are added.
				if ((pointType & PathPointType.CloseSubpath) == PathPointType.CloseSubpath)
				{
					figure.IsClosed = true;
					figure = null;
				}
			}
			index++;
		}
		return result;
	}
}
