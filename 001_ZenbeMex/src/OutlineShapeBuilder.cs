/*
 * Builds outline figures for ShapeBuilder from points read one at a time through ShapeCursor, each
 * with a size from atjg. Each pair of consecutive points becomes two axis-aligned rectangles,
 * centred on the points. Their four edge pairs are merged into the outermost edges, and that
 * polygon is added to atjh's figure list. Edges are RectF values holding a start x, a start y, a
 * length and a vertical flag. BuildSingleShape instead adds one rectangle around a single point.
 */
using System;
using System.Drawing;

internal sealed class OutlineShapeBuilder : ShapeBuilder
{
	public OutlineShapeBuilder(ToneCurveMapper mapper, ShapeStyle style, ShapeOptions3 options, ColorSpace2 colorSpace)
		: base(mapper, style, options, colorSpace)
	{
	}

	protected override Shape2 BuildOutline()
	{
		// The result of this first ceop call is ignored. The point and size read next become the
		// starting pair, and the loop then joins each following point to the previous one.
		ShapeCursor.ceop();
		PointF pointF = ShapeCursor.ceoq();
		SizeF sizeF = atjg();
		while (ShapeCursor.ceop())
		{
			PointF pointF2 = ShapeCursor.ceoq();
			SizeF sizeF2 = atjg();
			FourPartSet big = CreateEdges(pointF, sizeF.Width, sizeF.Height);
			FourPartSet small = CreateEdges(pointF2, sizeF2.Width, sizeF2.Height);
			RectF top = MergeTop(big, small);
			RectF right = MergeRight(big, small);
			RectF bottom = MergeBottom(big, small);
			RectF left = MergeLeft(big, small);
			PathBuilder2 points = BuildOutlinePath(top, right, bottom, left);
			atjh().ciov().cmct().Add(PathFigure.eqjr(points, false, true));
			// The current point and size carry forward, so consecutive segments share their
			// joining rectangle.
			pointF = pointF2;
			sizeF = sizeF2;
		}
		// If ceot reports 2, the shape built in atjh is returned; any other value returns atjj
		// instead.
		if (ShapeCursor.ceot() == 2)
		{
			return atjh();
		}
		return atjj();
	}

	/// <summary>
	/// Walks top, right, bottom and left edges in turn, adding each corner only when it differs
	/// from the previous point. The last point is dropped if it equals the first. Example: boxes
	/// 2×2 at (0,0) and (3,0) merge to top (-1,-1) of length 5, right x=4, bottom y=1 and left
	/// x=-1. Every shared corner is skipped, leaving four points: (-1,-1), (4,-1), (4,1) and
	/// (-1,1). Capacity 8 is the most the walk can add, two points per edge.
	/// </summary>
	private static PathBuilder2 BuildOutlinePath(RectF top, RectF right, RectF bottom, RectF left)
	{
		PathBuilder2 path = new PathBuilder2(8);
		PointF pointF = new PointF(top.blet(), top.bleu());
		PointF pointF2 = new PointF(top.blet() + top.blev(), top.bleu());
		path.dkol(pointF);
		path.dkol(pointF2);
		pointF = new PointF(right.blet(), right.bleu());
		if (pointF != pointF2)
		{
			path.dkol(pointF);
		}
		pointF2 = new PointF(right.blet(), right.bleu() + right.blev());
		path.dkol(pointF2);
		pointF = new PointF(bottom.blet() + bottom.blev(), bottom.bleu());
		if (pointF != pointF2)
		{
			path.dkol(pointF);
		}
		pointF2 = new PointF(bottom.blet(), bottom.bleu());
		path.dkol(pointF2);
		pointF = new PointF(left.blet(), left.bleu() + left.blev());
		if (pointF != pointF2)
		{
			path.dkol(pointF);
		}
		pointF2 = new PointF(left.blet(), left.bleu());
		if (left.blet() != top.blet() || left.bleu() != top.bleu())
		{
			path.dkol(pointF2);
		}
		return path;
	}

	/// <summary>
	/// The edge with the smaller x lies further out and wins. When the x values tie, one vertical
	/// edge runs from the smaller start y to the larger end y. That edge also spans any gap between
	/// them: y 0..1 and 3..4 become 0..4.
	/// </summary>
	private static RectF MergeLeft(FourPartSet first, FourPartSet second)
	{
		RectF edge = first.GetFirst();
		RectF edge2 = second.GetFirst();
		if (edge.blet() < edge2.blet())
		{
			return edge;
		}
		if (edge.blet() > edge2.blet())
		{
			return edge2;
		}
		float val = Math.Min(edge.bleu(), edge2.bleu());
		float num = edge.bleu() + edge.blev();
		float num2 = edge2.bleu() + edge2.blev();
		float val2 = Math.Max(num, num2);
		return new RectF(edge.blet(), val, val2 - val, true);
	}

	/// <summary>
	/// Mirrors MergeLeft: the larger x wins, and a tie merges along y.
	/// </summary>
	private static RectF MergeRight(FourPartSet first, FourPartSet second)
	{
		RectF edge = first.GetThird();
		RectF edge2 = second.GetThird();
		if (edge.blet() > edge2.blet())
		{
			return edge;
		}
		if (edge.blet() < edge2.blet())
		{
			return edge2;
		}
		float val = Math.Min(edge.bleu(), edge2.bleu());
		float num = edge.bleu() + edge.blev();
		float num2 = edge2.bleu() + edge2.blev();
		float val2 = Math.Max(num, num2);
		return new RectF(edge.blet(), val, val2 - val, true);
	}

	/// <summary>
	/// The smaller y wins, and a tie merges along x into one horizontal edge from the smaller start
	/// x to the larger end x.
	/// </summary>
	private static RectF MergeTop(FourPartSet first, FourPartSet second)
	{
		RectF edge = first.GetSecond();
		RectF edge2 = second.GetSecond();
		if (edge.bleu() < edge2.bleu())
		{
			return edge;
		}
		if (edge.bleu() > edge2.bleu())
		{
			return edge2;
		}
		float val = Math.Min(edge.blet(), edge2.blet());
		float num = edge.blet() + edge.blev();
		float num2 = edge2.blet() + edge2.blev();
		float val2 = Math.Max(num, num2);
		return new RectF(val, edge.bleu(), val2 - val, false);
	}

	/// <summary>
	/// Mirrors MergeTop: the larger y wins.
	/// </summary>
	private static RectF MergeBottom(FourPartSet first, FourPartSet second)
	{
		RectF edge = first.GetFourth();
		RectF edge2 = second.GetFourth();
		if (edge.bleu() > edge2.bleu())
		{
			return edge;
		}
		if (edge.bleu() < edge2.bleu())
		{
			return edge2;
		}
		float val = Math.Min(edge.blet(), edge2.blet());
		float num = edge.blet() + edge.blev();
		float num2 = edge2.blet() + edge2.blev();
		float val2 = Math.Max(num, num2);
		return new RectF(val, edge.bleu(), val2 - val, false);
	}

	/// <summary>
	/// Produces the edges in the order left, top, right, bottom, which GetFirst through GetFourth
	/// return. Vertical edges start at the top y and horizontal ones at the left x. Centre (0,0)
	/// with width 4 and height 2 gives top (-2,-1) of length 4, right (2,-1) of length 2, bottom
	/// (-2,1) of length 4 and left (-2,-1) of length 2.
	/// </summary>
	internal static FourPartSet CreateEdges(PointF center, float width, float height)
	{
		float num = width / 2f;
		float num2 = height / 2f;
		RectF top = new RectF(center.X - num, center.Y - num2, width, false);
		RectF right = new RectF(center.X + num, top.bleu(), height, true);
		RectF bottom = new RectF(top.blet(), center.Y + num2, width, false);
		return new FourPartSet(new RectF(top.blet(), top.bleu(), height, true), top, right, bottom);
	}

	protected override Shape2 BuildSingleShape()
	{
		// The ceop result is ignored here as well. The rectangle is centred on the current point,
		// with the width and height from atjg.
		ShapeCursor.ceop();
		SizeF pointF = atjg();
		PointF pointF2 = ShapeCursor.ceoq();
		PathFigure figure = PathFigure.eqjr(new RectangleF(pointF2.X - pointF.Width / 2f, pointF2.Y - pointF.Height / 2f, pointF.Width, pointF.Height));
		atjh().ciov().cmct().Add(figure);
		return atjh();
	}
}
