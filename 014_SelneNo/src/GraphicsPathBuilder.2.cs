/*
 * Builds a SelneNo GraphicsPath from visitor callbacks over a Garmenix path. The calls are
 * expected in order: BeginPath creates the path, BeginFigure starts a fresh figure, DrawSegment
 * and DrawItem add shapes to it, and EndFigure appends it to the path. The path and the current
 * figure are the state shared between these calls.
 */
using SelneNo;
using SelneNo.Shapes;
using Aspose.Rendering;
using Math = System.Math;
using PointF = SelneNo.PointF;

internal class GraphicsPathBuilder : RenderVisitor
{
	private SelneNo.GraphicsPath path;

	private Figure figure = new Figure();

	public SelneNo.GraphicsPath GetPath()
	{
		return path;
	}

	protected void SetPath(SelneNo.GraphicsPath value)
	{
		path = value;
	}

	public override void BeginPath(GarmenixPath source)
	{
		path = new SelneNo.GraphicsPath((FillMode)source.dptr());
	}

	public override void BeginFigure(GarmenixPathFigure source)
	{
		figure = new Figure();
	}

	public override void EndFigure(GarmenixPathFigure source)
	{
		// A figure without segments is dropped, so empty figures never reach the path.
		if (figure.Segments.Length == 0)
		{
			return;
		}
		if (figure != null)
		{
			figure.IsClosed = source.IsClosed();
		}
		path.AddFigure(figure);
	}

	public override void DrawSegment(GarmenixPolyLineSegment segment)
	{
		PointF[] array = DrawingTypeConverter.ToImagingPointArray(segment.dput().ToArray());
		if (array != null && array.Length > 1)
		{
			bool allSame = true;
			PointF first = array[0];
			for (int i = 1; i < array.Length; i++)
			{
				if (first != array[i])
				{
					allSame = false;
					break;
				}
			}
			// A line whose points all coincide has no length, so the last point moves half a unit
			// right: [(3,4),(3,4)] becomes [(3,4),(3.5,4)].
			if (allSame)
			{
				array[array.Length - 1] = new PointF(first.X + 0.5f, first.Y);
			}
		}
		figure.AddShape(new PolygonShape(array));
	}

	public override void DrawItem(BezierNode node)
	{
		PointF[] array = null;
		// When all four curve points agree after rounding to two decimals, a straight two-point
		// line replaces the degenerate Bezier. For example, 1.004 and 1.001 both round to 1.00 and
		// count as equal.
		if (Math.Round(node.GetCurve().ckvj().X, 2) == Math.Round(node.GetCurve().ckvl().X, 2) && Math.Round(node.GetCurve().ckvj().Y, 2) == Math.Round(node.GetCurve().ckvl().Y, 2) && Math.Round(node.GetCurve().ckvl().X, 2) == Math.Round(node.GetCurve().ckvn().X, 2) && Math.Round(node.GetCurve().ckvl().Y, 2) == Math.Round(node.GetCurve().ckvn().Y, 2) && Math.Round(node.GetCurve().ckvn().X, 2) == Math.Round(node.GetCurve().ckvp().X, 2) && Math.Round(node.GetCurve().ckvn().Y, 2) == Math.Round(node.GetCurve().ckvp().Y, 2))
		{
			array = DrawingTypeConverter.ToImagingPointArray(new System.Drawing.PointF[2]
			{
				node.GetCurve().ckvj(),
				node.GetCurve().ckvp()
			});
			figure.AddShape(new PolygonShape(array));
		}
		else
		{
			array = DrawingTypeConverter.ToImagingPointArray(new System.Drawing.PointF[4]
			{
				node.GetCurve().ckvj(),
				node.GetCurve().ckvl(),
				node.GetCurve().ckvn(),
				node.GetCurve().ckvp()
			});
			figure.AddShape(new BezierShape(array));
		}
	}
}
