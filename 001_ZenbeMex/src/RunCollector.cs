/*
 * Turns thin shapes drawn for a set of boxes into horizontal and vertical line segments.
 * ProcessItems renders each box with this object as visitor. BeginPage creates the pending list
 * that TryCollectStroke and FinishPage add to, so it must run first. FinishPage then sorts pending
 * lines by kind. After all boxes, both lists are sorted, merged along and across their length, and
 * lines whose emhi() is at most 5 are dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class RunCollector : IElementVisitor, IPathVisitor
{
	internal IEnumerable<RenderOptions3> GetVerticalLines()
	{
		return verticalLines;
	}

	internal IEnumerable<RenderOptions3> GetHorizontalLines()
	{
		return horizontalLines;
	}

	public override void Attach(Shape2 d)
	{
		// Stroke and brush are kept for TryCollectStroke, and currentBox is cleared after
		// base.Attach.
		stroke = d.ciot();
		brush = d.ciou();
		d.ciov().cmcr(this);
		base.Attach(d);
		currentBox = null;
	}

	public bool TryCollectStroke(FirstDeclaration d)
	{
		SolidBrush solidBrush = brush as SolidBrush;
		// The fill brush wins; the stroke's eiam() is used only when the brush is not a
		// SolidBrush.
		solidBrush = (solidBrush ?? ((stroke != null) ? (stroke.eiam() as SolidBrush) : null));
		float k = ((stroke != null) ? stroke.eiai() : 0f);
		// Lines are added only for a solid colour passing both colour checks, and the result is
		// true either way.
		if (((solidBrush != null) && !solidBrush.cezw().azhc()) && (solidBrush.cezw() != ColorValue.azgn))
		{
			AddLines(d.dmlr().dkoo(), k, new List<RectangleBox> {currentBox});
		}
		return true;
	}

	public bool BeginPage(PathFigure d)
	{
		pending = new List<RenderOptions3>();
		return true;
	}

	public bool FinishPage(PathFigure d)
	{
		if (pending.Count == 0)
		{
			// With nothing gathered from the stroke, the figure's own points are measured with
			// zero extra width.
			var array = CollectPoints(d);
			AddLines(array, 0f, new List<RectangleBox> {currentBox});
		}
		DistributeLines();
		return true;
	}

	public bool VisitBreak(ArcSegment d)
	{
		return true;
	}

	internal void ProcessItems(IEnumerable<RectangleBox> d)
	{
		if (d == null)
		{
			return;
		}
		foreach (RectangleBox box in d)
		{
			currentBox = box;
			box.Render(this);
		}
		horizontalLines.Sort(comparer);
		verticalLines.Sort(comparer);
		horizontalLines = new List<RenderOptions3>(MergeCollinear(horizontalLines));
		verticalLines = new List<RenderOptions3>(MergeCollinear(verticalLines));
		PruneLines(horizontalLines);
		PruneLines(verticalLines);
	}

	private void PruneLines(List<RenderOptions3> d)
	{
		d.RemoveAll(c => c.emhi() <= 5f);
	}

	private IEnumerable<RenderOptions3> MergeCollinear(List<RenderOptions3> d)
	{
		List<RenderOptions3> list = new List<RenderOptions3>();
		if (d.Count != 0)
		{
			var start = d[0].emhc();
			var end = d[0].emhd();
			var weight = -1;
			// Runs one step past the end with next null, so the last open run is emitted.
			for (var i = 1; i <= d.Count; i++)
			{
				var next = (i < d.Count) ? d[i] : null;
				var current = d[i - 1];
				weight = Math.Max(weight, current.emhj());
				if (((next != null) && FloatCompare.cvlk(current.emhb(), next.emhb(), 1d)) && FloatCompare.cvlk(current.emhe(), next.emhe(), 1d))
				{
					// A neighbour with position and thickness within 1 is absorbed if it lies
					// inside the span, or extends the span if it starts within 10 of its end; for
					// example, [0,50] then [55,80] become [0,80].
					if (next.emhc() >= start && next.emhd() <= end)
					{
						weight = Math.Max(weight, next.emhj());
						continue;
					}
					if (next.emhc() - end <= 10f)
					{
						weight = Math.Max(weight, next.emhj());
						end = next.emhd();
						continue;
					}
				}
				// The run is emitted with the largest emhj() seen and the current line's position,
				// thickness and emhf().
				list.Add(RenderOptions3.emhb(current.emhb(), start, end, current.emhe(), current.emhf(), default(Color), weight));
				weight = -1;
				if (next != null)
				{
					start = next.emhc();
					end = next.emhd();
				}
			}
		}
		MergeParallel(list);
		return list;
	}

	private void MergeParallel(List<RenderOptions3> d)
	{
		if (d.Count == 0)
		{
			return;
		}
		d.Sort(comparer);
		var previous = d[0];
		var index = 1;
		while (index < d.Count)
		{
			var current = d[index];
			// Neighbours whose span ends and positions each lie within 5 become one line covering
			// both widths. At 10 and 14 with thickness 2, the edges are 9 and 15, giving thickness
			// 6 centred at 12.
			if ((FloatCompare.cvlk(previous.emhc(), current.emhc(), 5d) && FloatCompare.cvlk(previous.emhd(), current.emhd(), 5d)) && FloatCompare.cvlk(previous.emhb(), current.emhb(), 5d))
			{
				var width = current.emhb() + current.emhe()/2f - (previous.emhb() - previous.emhe()/2f);
				d[index - 1] = RenderOptions3.emhb(previous.emhb() - previous.emhe()/2f + width/2f, Math.Min(previous.emhc(), current.emhc()), Math.Max(previous.emhd(), current.emhd()), width, current.emhf(), default(Color), Math.Max(previous.emhj(), current.emhj()));
				d.RemoveAt(index);
				// index stays put, so the merged line is also tested against the next one.
				previous = d[index - 1];
			}
			else
			{
				previous = current;
				index++;
			}
		}
	}

	private PointF[] CollectPoints(PathFigure d)
	{
		var list = new List<PointF>();
		for (var i = 0; i < d.eqju(); i++)
		{
			var declaration = d.eqjv()[i] as FirstDeclaration;
			if (declaration != null)
			{
				PointF? lastPoint;
				lastPoint = null;
				for (var j = 0; j < declaration.dmlr().dkoq(); j++)
				{
					var point = declaration.dmlr()[j];
					// Only consecutive duplicates are skipped, and lastPoint restarts for each
					// declaration.
					if (lastPoint != null && lastPoint == point)
					{
						continue;
					}
					lastPoint = point;
					list.Add(lastPoint.Value);
				}
			}
		}
		return list.ToArray();
	}

	private void AddLines(PointF[] d, float e, IEnumerable<RectangleBox> x)
	{
		RectangleF bounds = Geometry.boiq(d, e);
		// Bounds over 5 in both directions are not lines, and empty bounds give nothing.
		if (bounds.IsEmpty || (bounds.Width > 5f && bounds.Height > 5f))
		{
			return;
		}

		// Near-square bounds, within 0.1, give both orientations; otherwise the longer side
		// decides, so 100 by 2 gives one line at Top + 1 with thickness 2.
		if (FloatCompare.cvlk(bounds.Width, bounds.Height, 0.1f))
		{
			pending.Add(RenderOptions3.emhc(bounds.Left, bounds.Right, bounds.Top + bounds.Height/2f, bounds.Height, default(Color), x));
			pending.Add(RenderOptions3.emhb(bounds.Left + bounds.Width/2f, bounds.Top, bounds.Bottom, bounds.Width, default(Color), x));
			return;
		}
		if (bounds.Width > bounds.Height)
		{
			pending.Add(RenderOptions3.emhc(bounds.Left, bounds.Right, bounds.Top + bounds.Height/2f, bounds.Height, default(Color), x));
			return;
		}
		pending.Add(RenderOptions3.emhb(bounds.Left + bounds.Width/2f, bounds.Top, bounds.Bottom, bounds.Width, default(Color), x));
	}

	private void DistributeLines()
	{
		foreach (var line in pending)
		{
			// Only PreferHorizontal lines go to horizontalLines; every other kind goes to
			// verticalLines.
			if (line.emhf() == RunKind2.PreferHorizontal)
			{
				horizontalLines.Add(line);
			}
			else
			{
				verticalLines.Add(line);
			}
		}
	}

	private readonly RunOrderComparer comparer = new RunOrderComparer();

	private List<RenderOptions3> pending;

	private List<RenderOptions3> verticalLines = new List<RenderOptions3>();

	private List<RenderOptions3> horizontalLines = new List<RenderOptions3>();

	private Brush brush;

	private StrokeStyle stroke;

	private RectangleBox currentBox;
}
