/*
 * Reads the inherited point list as a cubic Bezier path: a start point followed by groups of
 * control, control and end points. Segments are rebuilt on each read, with an optional closing
 * line segment.
 */
using System;
using System.Drawing;

namespace Aspose.PSD.Shapes
{
	/// <summary>
	/// Represent a bezier path Shape
	/// </summary>
	[Serializable]
	public sealed class BezierShape : PolygonShape
	{
		#region Constructors

		public BezierShape() : base()
		{ }

		public BezierShape(PointF[] points) : base(points)
		{ }

		public BezierShape(PointF[] points, bool isClosed) : base(points, isClosed)
		{ }

		#endregion

		#region Properties

		public override ShapeSegment[] Segments
		{
			get 
			{
				PointF[] points = this.Points;
				int segmentsCount;
				int index;
				ShapeSegment[] segments;

				if (points.Length > 3)
				{ 
					// Each segment takes three new points after the shared start. For example, 7
					// points give (7-1)/3 = 2 segments, while 6 points give 1 segment and the last
					// two points are left out.
					segmentsCount = (points.Length - 1) / 3;
					int lastPointIndex = segmentsCount * 3;
					// When the path is closed and the last end point used differs from the first
					// point, an extra line segment joins them; equal points add none.
					if ((this.IsClosed) && (points[lastPointIndex] != points[0]))
					{ 
						segments = new ShapeSegment[segmentsCount + 1];
						segments[segmentsCount] = new ShapeSegments.LineSegment(points[lastPointIndex], points[0]);
					}
					else
					{ 
						segments = new ShapeSegment[segmentsCount];
					}
					for (index = 0; index < segmentsCount; index++)
					{
						segments[index] = new ShapeSegments.BezierSegment(points[index * 3], points[(index * 3) + 1], points[(index * 3) + 2], points[(index * 3) + 3]);
					}
				}
				else
				{ 
					segments = new ShapeSegment[0];
				}
				return segments;
			}
		}
		/// <summary>
		/// Gets the value indicating whether this instance has segments.
		/// </summary>
		public override bool HasSegments
		{
			get { return (this.Points.Length > 3); }
		}
		/// <summary>
		/// Gets a shape segment end point.
		/// </summary>
		public override PointF EndPoint
		{
			get 
			{
				PointF[] points = this.Points;
				int endIndex;
				if (points.Length <= 0)
					return PointF.Empty;

				// Uses the same rounding as Segments, so the result is the end of the last full
				// Bezier segment; with 1 to 3 points it is points[0].
				endIndex = ((points.Length - 1) / 3) * 3;
				return points[endIndex];
			}
		}

		#endregion
	}
}
