/*
 * Writes a path group as a stream of operators by visiting its figures and segments. Each point is
 * written as X, separator, Y, separator, followed by its operator. figureStarted, set when a
 * figure begins, turns the next point written into a move.
 */
using System.Drawing;

internal sealed class PathDataWriter : IPathVisitor
{
	private readonly jcp writer;
	private bool figureStarted;

	internal PathDataWriter(jcp output)
	{
		writer = output;
	}

	internal void WriteShape(PathGroup group)
	{
		writer.ceqr(StringTable.cgza(1247211467));
		group.cmcr(this);
	}

	bool IPathVisitor.acgc(PathFigure figure)
	{
		figureStarted = true;

		return true;
	}

	/// <summary>
	/// Writes the closing operator only when figure.eqjw() is true.
	/// </summary>
	bool IPathVisitor.acgd(PathFigure figure)
	{
		if (figure.eqjw())
		{
			writer.ceqr(StringTable.cgza(1247211461));
		}

		return true;
	}

	/// <summary>
	/// Right after a figure starts, index 0 becomes a move and clears the flag; every other point,
	/// including all points of later segments, becomes a line. An empty point list writes nothing.
	/// </summary>
	bool IPathVisitor.acgc(FirstDeclaration segment)
	{
		if (segment.dmlr().dkoq() <= 0)
		{
			return true;
		}

		for (int index = 0; index < segment.dmlr().dkoq(); index++)
		{
			if (figureStarted)
			{
				MoveTo(segment.dmlr()[0]);
				figureStarted = false;
			}
			else
			{
				LineTo(segment.dmlr()[index]);
			}
		}

		return true;
	}

	/// <summary>
	/// Moves or draws a line to ddcg, then writes ddci, ddck and ddcl as one curve command.
	/// </summary>
	bool IPathVisitor.acgc(ArcSegment segment)
	{
		if (figureStarted)
		{
			MoveTo(segment.ddcg());
			figureStarted = false;
		}
		else
		{
			LineTo(segment.ddcg());
		}

		PointF[] points = new PointF[3];
		points[0] = segment.ddci();
		points[1] = segment.ddck();
		points[2] = segment.ddcl();

		CurveTo(points);

		return true;
	}

	private void MoveTo(PointF point)
	{
		WritePoint(point);
		writer.ceqr(StringTable.cgza(1247211445));
	}

	private void LineTo(PointF point)
	{
		WritePoint(point);
		writer.ceqr(StringTable.cgza(1247211424));
	}

	private void CurveTo(PointF[] points)
	{
		for (int index = 0; index < points.Length; index++)
		{
			WritePoint(points[index]);
		}

		writer.ceqr(StringTable.cgza(1247211411));
	}

	private void WritePoint(PointF point)
	{
		writer.ceqr(point.X);
		writer.ayfz();
		writer.ceqr(point.Y);
		writer.ayfz();
	}
}
