/*
 * Visits path figures and writes them as text through ImageDataWriter2. Each point is followed by
 * a looked-up operator text: the first point of a figure is written as a move and later points as
 * lines or curves. A closed figure also gets a closing label.
 */
using Aspose.Rendering;
using System.Drawing;

internal sealed class PathDataWriter : RenderVisitor
{
    private readonly ImageDataWriter2 writer;

    /// <summary>
    /// True from BeginFigure until the first point is written; it decides between a move and a
    /// line.
    /// </summary>
    private bool isFigureStart;

    public PathDataWriter(ImageDataWriter2 writer)
	{
		this.writer = writer;
	}

	public override void BeginFigure(GarmenixPathFigure figure)
	{
		this.isFigureStart = true;
	}

	public override void EndFigure(GarmenixPathFigure figure)
	{
		// The label is written only when the figure wrote at least one point and is closed.
		if (!this.isFigureStart && figure.IsClosed())
		{
            this.writer.WriteLabel(StringTable.GetString(1523046926));
		}
	}

	public override void DrawSegment(GarmenixPolyLineSegment segment)
	{
		if (segment.dput().Count <= 0)
		{
			return;
		}
		// At a figure start, the first pass moves to point 0 and later passes draw lines to points
		// 1 onward, so three points give MoveTo p0, LineTo p1, LineTo p2. Otherwise every point,
		// point 0 included, becomes a LineTo.
		for (int i = 0; i < segment.dput().Count; i++)
		{
			if (this.isFigureStart)
			{
				this.MoveTo(segment.dput()[0]);
				this.isFigureStart = false;
			}
			else
			{
				this.LineTo(segment.dput()[i]);
			}
		}
	}

	public override void DrawItem(BezierNode node)
	{
		BezierSegment3 curve;
		if (this.isFigureStart)
		{
			curve = node.GetCurve();
			this.MoveTo(curve.GetStart());
			this.isFigureStart = false;
		}
		else
		{
			curve = node.GetCurve();
			this.LineTo(curve.GetStart());
		}
		PointF[] array = new PointF[3];
		curve = node.GetCurve();
		array[0] = curve.GetControl1();
		curve = node.GetCurve();
		array[1] = curve.GetControl2();
		curve = node.GetCurve();
		array[2] = curve.GetEnd();
		this.CurveTo(array);
	}

	private void MoveTo(PointF point)
	{
		this.writer.WritePoint(point);
        this.writer.WriteText(StringTable.GetString(1522541318));
	}

	private void LineTo(PointF point)
	{
		this.writer.WritePoint(point);
		this.writer.WriteText(StringTable.GetString(1522553491));
	}

	private void CurveTo(PointF[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			this.writer.WritePoint(points[i]);
			if (i < points.Length - 1)
			{
				this.writer.WriteText(StringTable.GetString(1522931482));
			}
		}
		this.writer.WriteText(StringTable.GetString(1522553477));
	}
    }
