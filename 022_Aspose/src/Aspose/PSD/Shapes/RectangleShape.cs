/*
 * Describes a rectangle through its inherited corner points and exposes its outline as four line
 * segments.
 */
using System;
using System.Drawing;

namespace Aspose.PSD.Shapes
{
	/// <summary>
	/// Delimits rectangle
	/// </summary>
	[Serializable]
	public class RectangleShape : RectangleProjectedShape
	{
		#region Constructors

		public RectangleShape() : base()
		{ }

		public RectangleShape(RectangleF rectangle) : base(rectangle)
		{ }

		#endregion

		#region Properties

		public override ShapeSegment[] Segments
		{
			get
			{ 
				if (HasSegments)
				{
					// The edges run left-top, right-top, right-bottom, left-bottom, each ending
					// where the next begins, so the outline closes.
					ShapeSegment[] segments = new ShapeSegment[4];
					segments[0] = new ShapeSegments.LineSegment(LeftTop, RightTop);
					segments[1] = new ShapeSegments.LineSegment(RightTop, RightBottom);
					segments[2] = new ShapeSegments.LineSegment(RightBottom, LeftBottom);
					segments[3] = new ShapeSegments.LineSegment(LeftBottom, LeftTop);
					return (segments);
				}
				// Without segments an empty array is returned, never null.
				return (new ShapeSegment[0]);
			}
		}

		#endregion
	}
}
