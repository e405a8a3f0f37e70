/*
 * Widens a running min/max box by a CMX path's extent. Every point is merged into both corners
 * together with the outline width, and when an outline is present, miter joins at interior
 * vertices and arrowheads at the path's ends add further points. hasPoints is set as soon as any
 * point is seen.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed partial class CmxPathBoundsCalculator : BoundsCalculator3<CmxPathSpec>
{
	public override void AccumulateBounds(CmxOutline outline, ref PointF min, ref PointF max, ref bool hasPoints)
	{
		float num = (outline != null) ? outline.LineWidth : 0f;
		foreach (CmxPathPointSpec cmxPathPointSpec in this.Spec.Points)
		{
			ClampMax(ref min, cmxPathPointSpec.X, cmxPathPointSpec.Y, num);
			ClampMin(ref max, cmxPathPointSpec.X, cmxPathPointSpec.Y, num);
			hasPoints = true;
		}
		if (outline != null)
		{
			// Only interior vertices with both neighbours are checked, skipping closed-path points
			// and any jump type other than BezierTo or LineTo.
			if (outline.JoinType == LineJoin.Miter)
			{
				CmxPathPointSpec[] points = this.Spec.Points;
				int num2 = points.Length - 1;
				for (int i = 1; i < num2; i++)
				{
					CmxPathPointSpec cmxPathPointSpec2 = points[i];
					if (!cmxPathPointSpec2.IsClosedPath)
					{
						if (cmxPathPointSpec2.JumpType == PathJumpTypes.BezierTo || cmxPathPointSpec2.JumpType == PathJumpTypes.LineTo)
						{
							this.AddMiterBounds(cmxPathPointSpec2, points[i - 1], points[i + 1], outline.LineWidth, ref min, ref max);
						}
					}
				}
			}
			if (this.Spec.Points.Length > 1)
			{
				if (outline.StartArrowhead != null || outline.EndArrowhead != null)
				{
					if (outline.StartArrowhead != null)
					{
						CmxPathPointSpec cmxPathPointSpec3 = this.Spec.Points[0];
						CmxPathPointSpec next = this.Spec.Points[1];
						this.AddArrowheadBounds(outline.StartArrowhead, outline.LineWidth, cmxPathPointSpec3, next, ref min, ref max);
					}
					if (outline.EndArrowhead != null)
					{
						// The end arrowhead sits at the last point, with the point before it as
						// its reference.
						int num3 = this.Spec.Points.Length;
						CmxPathPointSpec cmxPathPointSpec4 = this.Spec.Points[num3 - 1];
						CmxPathPointSpec next2 = this.Spec.Points[num3 - 2];
						this.AddArrowheadBounds(outline.EndArrowhead, outline.LineWidth, cmxPathPointSpec4, next2, ref min, ref max);
					}
				}
			}
		}
	}

	/// <summary>
	/// The miter tip lies thickness/2 / sin(angle/2) from the vertex: for thickness 2 and a 90°
	/// corner that is 1 / sin(45°) ≈ 1.414. A NaN angle, or a distance that is infinite (as for a
	/// zero angle) or NaN, leaves the box unchanged. The tip comes from rotating the vector toward
	/// the previous point by half the angle with that distance, then negating it.
	/// </summary>
	private void AddMiterBounds(CmxPathPointSpec vertex, CmxPathPointSpec previous, CmxPathPointSpec next, float thickness, ref PointF min, ref PointF max)
	{
		Vector2D p = new Vector2D(previous.X - vertex.X, previous.Y - vertex.Y);
		Vector2D p2 = new Vector2D(next.X - vertex.X, next.Y - vertex.Y);
		float num = p2.AngleTo(p);
		if (float.IsNaN(num))
		{
			return;
		}
		float num2 = thickness / 2f / (float)Math.Sin((double)(num / 2f));
		if (float.IsInfinity(num2) || float.IsNaN(num2))
		{
			return;
		}
		Vector2D vector = p.RotateBy(num / 2f, num2).Negate();
		float num3 = vertex.X + vector.X;
		float num4 = vertex.Y + vector.Y;
		ClampMax(ref min, num3, num4, 0f);
		ClampMin(ref max, num3, num4, 0f);
	}

	private static class PathCache
	{
		public static ItemPredicate<CmxPathPointSpec, PointF> pointCache;
	}
}
