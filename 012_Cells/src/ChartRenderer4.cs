/*
 * Draws one preset shape whose outline comes from static vertex, segment, guide and connection
 * tables in a 21600 by 21600 coordinate space. RenderBorders reads up to two adjustment values
 * from the shape's measurer, matched by the ids 327, 328 and 329. It builds the geometry from
 * them, draws it at the shape's bounds and angle, and then renders the shape's content. The
 * adjustments field starts as 15100 and 2900 and is replaced whenever the shape supplies any
 * adjustment, so the replacement also holds for later calls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;



internal sealed class ChartRenderer4 : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] vertices = new Point[]{new Point(11, 5400), new Point(21600, 5400), new Point(10800, 0), new Point(10800, 10800), new Point(10800, 21600)};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] segmentInfo = new ushort[]{21600, 21600, 0, 0, 21600, 0, 21600, 21600, 21600, 21600, 0, 43200};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] connectionSites = new Point[]{new Point(10800, 0), new Point(0, 10800), new Point(10800, 14277), new Point(10800, 21600)};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segmentTypes = new SegmentType[]{new SegmentType(Point.Empty, new Size(21600, 2700)), new SegmentType(new Point(10800, 5400), new Size(10800, 10800)), new SegmentType(new Point(0, 5400), new Size(21600, 10800))};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustments = new int[]{15100, 2900};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Guide[] guides = new Guide[]{new Guide(new Point(10800, 0), new Point(10800, 10800)), new Guide(new Point(0, 5400), new Point(10800, 10800)), new Guide(new Point(10800, 5400), new Point(10800, 21600)), new Guide(new Point(10800, 5400), new Point(21600, 10800))};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly bt[] connectionKinds = new bt[]{bt.arcg, bt.arcg, bt.areq, bt.arep};

	///<summary>
	///Constructor of <see cref="T:ChartRenderer4"/>
	///</summary>
	internal ChartRenderer4(Canvas excelImage, float rotation, float rotationPoint, ElementContext ox) : base(excelImage, rotation, rotationPoint, ox)
	{
	}

	///<summary>
	///Draws the shape.
	///</summary>
	internal override void RenderBorders()
	{
		// The bounds are truncated to whole numbers before they are used for both the rectangle
		// and the drawing.
		int num = (int)Shape.X();
		int num2 = (int)Shape.Y();
		int num3 = (int)Shape.Width();
		int num4 = (int)Shape.Height();
		RectangleF rectangleF = new RectangleF((float)num, (float)num2, (float)num3, (float)num4);
		// The state captured here is passed back to lpn at the end of the method, after
		// antialiasing has been switched on for the drawing.
		GraphicsState graphicsState = bird.lpx();
		bird.lpn(SmoothingMode.AntiAlias, true);
		int num5 = 0;
		int num6 = 0;
		if (this.Shape.measurer.amgj.Count > 0)
		{
			// Each branch fills both values, and a value not supplied falls back to 15100 for the
			// first or 2100 for the second. For example, one adjustment with id 328 and value 3000
			// gives {15100, 3000}. Id combinations that match no branch leave both values at 0,
			// and three or more adjustments always give {15100, 2100}.
			switch (this.Shape.measurer.amgj.Count)
			{
			case 1:
				if (((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygn() == 327)
				{
					num5 = System.Convert.ToInt32(((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygm());
					num6 = 2100;
				}
				else if (((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygn() == 328)
				{
					num5 = 15100;
					num6 = System.Convert.ToInt32(((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygm());
				}
				break;
			case 2:
				if (((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygn() == 327 && ((ShapeAdjustment)this.Shape.measurer.amgj[1]).aygn() == 328)
				{
					num5 = System.Convert.ToInt32(((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygm());
					num6 = System.Convert.ToInt32(((ShapeAdjustment)this.Shape.measurer.amgj[1]).aygm());
				}
				else if (((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygn() == 327 && ((ShapeAdjustment)this.Shape.measurer.amgj[1]).aygn() == 329)
				{
					num5 = System.Convert.ToInt32(((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygm());
					num6 = 2100;
				}
				else if (((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygn() == 328 && ((ShapeAdjustment)this.Shape.measurer.amgj[1]).aygn() == 329)
				{
					num5 = 15100;
					num6 = System.Convert.ToInt32(((ShapeAdjustment)this.Shape.measurer.amgj[0]).aygm());
				}
				break;
			default:
				num5 = 15100;
				num6 = 2100;
				break;
			}
			this.adjustments = new int[]
			{
				num5,
				num6
			};
		}
		ShapeGeometry3 excelPolygon = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, this.adjustments, guides, 21600, 21600, int.MinValue, int.MinValue, connectionSites, connectionKinds);
		if (Shape.Layout().arxc())
		{
			this.Shape.Layout().arwz(Color.White);
		}
		ShapeDrawing excelDrawing = new ShapeDrawing(ShapeKind5.arye, num, num2, num3, num4, Shape.Border().nzp(), this.Shape.Border().nzt(), this.Shape.Layout().arxa(), excelPolygon);
		excelDrawing.uet((float)this.Shape.Angle());
		excelDrawing.uet(base.bird, base.Shape, rectangleF);
		base.RenderContent();
		bird.lpn(graphicsState);
	}
}
