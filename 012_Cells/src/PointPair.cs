/*
 * Holds a line segment for drawing: a fixed Start, an end point and a BorderPen, and the end and
 * pen can be replaced later. The two-point constructor leaves the pen null. Emit only passes the
 * segment to visitor.VisitBegin, and WriteDebug writes an empty Neighbour element.
 */
using System.Drawing;
using System.IO;

internal sealed class PointPair : IDrawable
{
	public readonly PointF Start;

	private PointF end;

	private BorderPen style;

	public PointPair(float startX, float startY, float endX, float endY, BorderPen pen)
	{
		Start = new PointF(startX, startY);
		end = new PointF(endX, endY);
		style = pen;
	}

	public PointPair(PointF start, PointF endPoint)
	{
		Start = start;
		end = endPoint;
	}

	internal PointF GetEnd()
	{
		return end;
	}

	internal void SetEnd(PointF value)
	{
		end = value;
	}

	internal BorderPen GetStyle()
	{
		return style;
	}

	internal void SetStyle(BorderPen value)
	{
		style = value;
	}

	public override void Emit(ReportVisitor visitor)
	{
		visitor.VisitBegin(this);
	}

	public override void WriteDebug(TextWriter writer)
	{
		writer.WriteLine("<Neighbour>");
		writer.WriteLine("</Neighbour>");
	}
}
