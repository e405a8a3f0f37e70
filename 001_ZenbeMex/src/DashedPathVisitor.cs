/*
 * Splits a shape's path into dashes according to a dash pattern, emitting each drawn dash as its
 * own DrawingShape. ConvertFigure resets the per-run state and walks the path with this visitor.
 * Segments go through ProcessPolygon, ApplyDash and DashSegment. Quad shapes collect into
 * currentFigure, which FlushFigure turns into one shape stroked with a rescaled pattern.
 * remainingDash, dashIndex and lastDashDrawn carry across segments, so when cvtw() is set the
 * pattern continues instead of restarting on each segment.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;

internal sealed class DashedPathVisitor : NodeVisitor5
{
	/// <summary>
	/// Length still owed to the dash entry at dashIndex when the previous segment ended partway
	/// through it.
	/// </summary>
	private float remainingDash;
	private int dashIndex;
	private StrokeStyle scaledStroke;
	private PathFigure currentFigure;
	/// <summary>
	/// True when the last emitted piece was an "on" dash, which lets the next segment's first dash
	/// merge into it.
	/// </summary>
	private bool lastDashDrawn;
	public DashedPathVisitor()
	{
	}

	public override bool VisitGroup(PathFigure figure)
	{
		// A new figure starts, so quad shapes gathered for the previous figure are emitted first.
		this.FlushFigure();
		if (!figure.eqjw())
		{
			return true;
		}
		// On a closing figure with both cvtx() and cvtw() set, cvty() is joined onto the last dash
		// so the pattern runs through the closing point.
		if (this.dogh().cvtx() && this.dogh().cvtw() && this.lastDashDrawn)
		{
			this.ExtendPrevious(this.dogh().cvty());
		}
		return true;
	}

	public override bool VisitShape(QuadPointShape shape)
	{
		var context = this.dogh();
		int num = context.cvud();
		context.cvtq(num + 1);
		foreach (QuadPointShape current in this.doga(shape, this.dogh().cvts().bmts()))
		{
			this.currentFigure.eqjv().Add(current);
		}
		return true;
	}

	public override bool VisitSegment(CurveEvent segment)
	{
		var context = this.dogh();
		int num = context.cvud();
		context.cvtq(num + 1);
		this.ProcessPolygon(segment, this.dogh().cvts().bmts());
		this.FlushFigure();
		return true;
	}

	/// <summary>
	/// A fresh visitor is used so the nested run does not disturb this instance's dash state.
	/// </summary>
	public override void RenderRecursive(List<DrawingShape> shapes, DrawingShape shape)
	{
		var elementAdder = new DashedPathVisitor();
		elementAdder.dogb(shapes, shape);
	}

	internal override List<DrawingShape> ConvertFigure(DrawingShape shape, fxf options)
	{
		try
		{
			// Per-run state is reset here, so one instance can convert several shapes in turn.
			this.doga(new RenderContext4(shape, options));
			this.scaledStroke = null;
			this.currentFigure = new PathFigure();
			this.doga(new List<DrawingShape>());
			this.remainingDash = 0f;
			this.dashIndex = 0;
			// Stroke values below 1 are raised to 1 before the path is walked.
			if (this.GetStroke().eiai() < 1f)
			{
				this.GetStroke().eiae(1f);
			}
			// The path calls back into the Visit methods; the final flush then emits any quad
			// shapes still pending.
			shape.GetPath().cmcr(this);
			this.FlushFigure();
			return this.dogi();
		}
		catch
		{
			// Any failure during conversion yields a list holding one empty shape instead of an
			// exception.
			return new List<DrawingShape>
			{
				new DrawingShape()
			};
		}
	}

	internal override DrawingShape CreateFigure(DrawingShape shape, fxf options)
	{
		return new DrawingShape();
	}

	internal override CurveEvent ApplyDash(CurveEvent segment, float width)
	{
		var result = base.ApplyDash(segment, width);
		this.DashSegment(result);
		return result;
	}

	internal override void HandleJoin(CurveEvent first, CurveEvent second)
	{
	}

	internal override CurveEvent ProcessPolygon(CurveEvent polygon, float width)
	{
		for (int i = 0; i < polygon.dmlr().dkoq(); i++)
		{
			bool isLast = i == polygon.dmlr().dkoq() - 1;
			// The closing edge from the last point back to point 0 is dashed only when cvub() is
			// set and cvue() equals 1; otherwise the loop stops before it.
			int j = (isLast ? 0 : (i + 1));
			if ((!this.dogh().cvub() || this.dogh().cvue() != 1) && isLast)
			{
				break;
			}
			var edge = new CurveEvent(polygon.dmlr()[i], polygon.dmlr()[j]);
			this.ApplyDash(edge, width);
		}
		return polygon;
	}

	private static float[] ScaleDashPattern(StrokeStyle source, StrokeStyle target)
	{
		int num = source.eias().Length;
		var array = new float[num];
		for (int i = 0; i < num; i++)
		{
			// Multiplying by the source stroke and dividing by the target stroke keeps absolute
			// lengths. Example: entry 3, source 2, target 1 gives 6.
			array[i] = source.eias()[i] * source.eiai() / target.eiai();
		}
		return array;
	}

	/// <summary>
	/// Dashes along the straight line from the segment's first point to its last, applying pattern
	/// entries in turn until the length is used up. Example: pattern {3,1}, stroke 2 and length 10
	/// gives "on" 0 to 6 and "off" 6 to 8. The next entry needs 6 but only 2 remain, so 8 to 10 is
	/// drawn and remainingDash becomes 4 with dashIndex 0.
	/// </summary>
	private void DashSegment(CurveEvent segment)
	{
		if (segment.dmlr().dkoq() < 2)
		{
			return;
		}
		int lastIndex = segment.dmlr().dkoq() - 1;
		System.Drawing.PointF start = segment.dmlr()[0];
		System.Drawing.PointF end = segment.dmlr()[lastIndex];
		float travelled = 0f;
		float length = GeometryHelper2.PointDistance(start, end);
		bool isFirst = true;
		while (travelled < length && !MathUtil.adye(length, travelled))
		{
			// Max(1, …) still gives one pass when the pattern is empty; GetDashLength then uses
			// the whole length.
			for (int i = this.GetStartIndex(isFirst); i < System.Math.Max(1, this.GetDashStroke().eias().Length); i++)
			{
				if (MathUtil.adye(length, travelled))
				{
					break;
				}
				float dashLength = this.GetDashLength(length, i, isFirst);
				float remaining = length - travelled;
				// A dash cut short by the segment end records what is left and where, for the next
				// segment.
				if (remaining < dashLength)
				{
					this.remainingDash = dashLength - remaining;
					this.dashIndex = i;
					dashLength = remaining;
				}
				else if (MathUtil.adye(remaining, dashLength))
				{
					// A dash that ends exactly at the segment end advances the index, wrapping to
					// 0 after the last entry.
					this.dashIndex = ((i >= this.GetDashStroke().eias().Length - 1) ? 0 : (i + 1));
					this.remainingDash = 0f;
				}
				System.Drawing.PointF next = GeometryHelper2.OffsetTowardPoint(start, end, dashLength);
				this.EmitDash(i, dashLength, start, next, segment, isFirst);
				isFirst = false;
				travelled += dashLength;
				start = next;
			}
		}
	}

	private int GetStartIndex(bool isFirst)
	{
		// Only the first dash of a segment resumes mid-pattern, and only when cvtw() is set.
		if (!isFirst || !this.dogh().cvtw())
		{
			return 0;
		}
		return this.dashIndex;
	}

	private void EmitDash(int index, float dashLength, System.Drawing.PointF from, System.Drawing.PointF to, CurveEvent source, bool isFirst)
	{
		// Even entries are "on" dashes, but pieces no longer than half the stroke value are
		// dropped as too short to draw.
		if (index % 2 == 0 && dashLength > this.GetDashStroke().eiai() / 2f)
		{
			this.AddDash(from, to, source, isFirst);
			return;
		}
		this.lastDashDrawn = false;
	}

	private float GetDashLength(float length, int index, bool isFirst)
	{
		float result;
		if (this.GetDashStroke().eias().Length < 2)
		{
			result = length;
		}
		else if (!MathUtil.adyg(this.remainingDash) & isFirst & this.dogh().cvtw())
		{
			result = this.remainingDash;
		}
		else
		{
			// Pattern entries are relative, so they are multiplied by the stroke value.
			result = this.GetDashStroke().eias()[index] * this.GetDashStroke().eiai();
		}
		return result;
	}

	private void AddDash(System.Drawing.PointF from, System.Drawing.PointF to, CurveEvent source, bool isFirst)
	{
		var dash = new CurveEvent(from, to);
		// A dash that spans two consecutive segments is appended to the previous dash instead of
		// becoming a new shape.
		if ((this.dogh().cvtw() && this.lastDashDrawn) & isFirst)
		{
			this.ExtendPrevious(dash);
		}
		else
		{
			this.AddDashShape(dash, source);
		}
		this.lastDashDrawn = true;
	}

	private void ExtendPrevious(CurveEvent dash)
	{
		// With no CurveEvent recorded as the previous dash, nothing is extended.
		var previous = this.dogh().cvtv() as CurveEvent;
		if (previous == null)
		{
			return;
		}
		ShapeUtil.aqfr(dash, previous);
		previous.dmlr().dkol(dash.dmlr());
	}

	private void FlushFigure()
	{
		if (this.currentFigure.eqju() <= 0)
		{
			return;
		}
		var shape = new DrawingShape(this.GetScaledStroke());
		shape.GetPath().cmct().Add(this.currentFigure);
		this.dogi().Add(shape);
		this.currentFigure = new PathFigure();
	}

	private void AddDashShape(CurveEvent dash, CurveEvent source)
	{
		var figure = new PathFigure();
		figure.eqjv().Add(dash);
		var shape = new DrawingShape(this.GetStroke());
		shape.GetPath().cmct().Add(figure);
		this.dogi().Add(shape);
		// Records the new dash so ExtendPrevious can later find it.
		this.dogh().cvtq(dash, source);
	}

	private StrokeStyle GetDashStroke()
	{
		return this.dogh().cvuf().GetFill();
	}

	private StrokeStyle GetStroke()
	{
		return this.dogh().cvtt().GetFill();
	}

	private StrokeStyle GetScaledStroke()
	{
		// Built lazily once per conversion, because ConvertFigure clears it.
		if (this.scaledStroke == null)
		{
			this.scaledStroke = this.GetStroke().eiaf();
			this.scaledStroke.eiae(ScaleDashPattern(this.GetDashStroke(), this.scaledStroke));
		}
		return this.scaledStroke;
	}
}
