/*
 * Rebuilds a SelneNo GraphicsPath as a GDI+ GraphicsPath. The fill mode is copied first. Each
 * figure then starts a new GDI+ figure and adds its shapes through a helper chosen by shape type,
 * and the figure is closed if it is marked closed. Ellipses, pies, arcs and text are laid out
 * unrotated from LeftTop in a temporary path, transformed by ApplyProjection and then appended.
 * Rectangles, polygons, Béziers and curves are added directly from their points.
 */
using SelneNo.Shapes;

namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="GraphicsPath"/>
	/// </summary>
	public static class GraphicsPathExtensions
	{

		#region Methods

		public static System.Drawing.Drawing2D.GraphicsPath ToGdiGraphicsPath(this GraphicsPath graphicsPath)
		{
			System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath = null;
			// A null source path gives null.
			if (graphicsPath != null)
			{
				gdiGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				try
				{
					gdiGraphicsPath.FillMode = (System.Drawing.Drawing2D.FillMode)graphicsPath.FillMode;
					Figure[] figures = graphicsPath.Figures;
					for (int i = 0; i < figures.Length; i++)
					{
						Figure figure = figures[i];
						// Starts a new GDI+ figure so the shapes of one figure do not continue the
						// previous figure.
						gdiGraphicsPath.StartFigure();
						foreach (Shape shape in figure.Shapes)
						{
							// Shapes with no segments add nothing.
							if (!shape.HasSegments)
							{
								continue;
							}
							// The type tests run in this order and the first match wins, so a
							// shape that is an instance of several listed types takes the earliest
							// branch; a shape matching none of them is left out of the path.
							if (shape is global::SelneNo.Shapes.CurveShape)
							{
								AddCurveShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.CurveShape);
							}
							else if (shape is global::SelneNo.Shapes.BezierShape)
							{
								AddBezierShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.BezierShape);
							}
							else if (shape is global::SelneNo.Shapes.PolygonShape)
							{
								AddPolygonShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.PolygonShape);
							}
							else if (shape is global::SelneNo.Shapes.TextShape)
							{
								AddTextShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.TextShape);
							}
							else if (shape is global::SelneNo.Shapes.ArcShape)
							{
								AddArcShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.ArcShape);
							}
							else if (shape is global::SelneNo.Shapes.PieShape)
							{
								AddPieShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.PieShape);
							}
							else if (shape is global::SelneNo.Shapes.EllipseShape)
							{
								AddEllipseShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.EllipseShape);
							}
							else if (shape is global::SelneNo.Shapes.RectangleShape)
							{
								AddRectangleShape(gdiGraphicsPath, shape as global::SelneNo.Shapes.RectangleShape);
							}
						}
						if (figure.IsClosed)
						{
							gdiGraphicsPath.CloseFigure();
						}
					}
				}
				catch
				{
					// On any failure the partly built path is disposed before the exception is
					// rethrown, so the caller gets either a finished path or the exception.
					gdiGraphicsPath.Dispose();
					throw;
				}
			}
			return gdiGraphicsPath;
		}
		private static void AddRectangleShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, RectangleShape shape)
		{
			// The four corners go in clockwise order from LeftTop, so the polygon follows the
			// rectangle's outline even when its corners are not axis-aligned.
			PointF[] points = new PointF[4]
			{
			shape.LeftTop, shape.RightTop, shape.RightBottom, shape.LeftBottom
			};
			gdiGraphicsPath.AddPolygon(points.ToGdiPoints());
		}

		private static void AddEllipseShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, EllipseShape shape)
		{
			using System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			PointF leftTop = shape.LeftTop;
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF(leftTop.X, leftTop.Y, (float)shape.RectangleWidth, (float)shape.RectangleHeight);
			graphicsPath.AddEllipse(rect);
			ApplyProjection(graphicsPath, shape);
			// Connect true joins the ellipse's start to the last point of the current figure.
			gdiGraphicsPath.AddPath(graphicsPath, connect: true);
		}

		private static void AddPieShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, PieShape shape)
		{
			using System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			PointF leftTop = shape.LeftTop;
			graphicsPath.AddPie(leftTop.X, leftTop.Y, (float)shape.RectangleWidth, (float)shape.RectangleHeight, shape.StartAngle, shape.SweepAngle);
			ApplyProjection(graphicsPath, shape);
			// Connect false keeps the pie as a separate figure and does not join it to what came
			// before.
			gdiGraphicsPath.AddPath(graphicsPath, connect: false);
		}

		private static void AddArcShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, ArcShape shape)
		{
			using System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			PointF leftTop = shape.LeftTop;
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF(leftTop.X, leftTop.Y, (float)shape.RectangleWidth, (float)shape.RectangleHeight);
			graphicsPath.StartFigure();
			graphicsPath.AddArc(rect, shape.StartAngle, shape.SweepAngle);
			ApplyProjection(graphicsPath, shape);
			// A closed arc is closed inside its own path and appended separately; an open arc is
			// connected so it continues the current figure.
			if (shape.IsClosed)
			{
				graphicsPath.CloseFigure();
				gdiGraphicsPath.AddPath(graphicsPath, connect: false);
			}
			else
			{
				gdiGraphicsPath.AddPath(graphicsPath, connect: true);
			}
		}

		private static void AddPolygonShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, PolygonShape shape)
		{
			// A closed polygon becomes a closed polygon figure; an open one is added as connected
			// line segments.
			if (shape.IsClosed)
			{
				gdiGraphicsPath.AddPolygon(shape.Points.ToGdiPoints());
			}
			else
			{
				gdiGraphicsPath.AddLines(shape.Points.ToGdiPoints());
			}
		}

		private static void AddBezierShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, BezierShape shape)
		{
			// Bézier segments become cubic Béziers from their start, two control points and end;
			// any other segment becomes a straight line between its start and end points.
			foreach (ShapeSegment segment in shape.Segments)
			{
				if (segment is global::SelneNo.ShapeSegments.BezierSegment)
				{
					global::SelneNo.ShapeSegments.BezierSegment bezierSegment = segment as global::SelneNo.ShapeSegments.BezierSegment;
					gdiGraphicsPath.AddBezier(bezierSegment.StartPoint.ToGdiPoint(), bezierSegment.FirstControlPoint.ToGdiPoint(), bezierSegment.SecondControlPoint.ToGdiPoint(), bezierSegment.EndPoint.ToGdiPoint());
				}
				else
				{
					gdiGraphicsPath.AddLine(segment.StartPoint.ToGdiPoint(), segment.EndPoint.ToGdiPoint());
				}
			}
		}

		private static void AddCurveShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, CurveShape shape)
		{
			// Both branches draw a cardinal spline through the points with the shape's Tension;
			// the closed form also joins the last point back to the first.
			if (shape.IsClosed)
			{
				gdiGraphicsPath.AddClosedCurve(shape.Points.ToGdiPoints(), shape.Tension);
			}
			else
			{
				gdiGraphicsPath.AddCurve(shape.Points.ToGdiPoints(), shape.Tension);
			}
		}

		private static void AddTextShape(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, TextShape shape)
		{
			PointF leftTop = shape.LeftTop;
			System.Drawing.RectangleF layoutRectangle = new System.Drawing.RectangleF(leftTop.X, leftTop.Y, (float)shape.RectangleWidth, (float)shape.RectangleHeight);
			using System.Drawing.Font font = shape.Font.ToGdiFont();
			using System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			// The text is laid out in the shape's rectangle with the converted font's family,
			// style and size and its converted string format; the converted font is disposed when
			// the method ends.
			graphicsPath.AddString(shape.Text, font.FontFamily, (int)font.Style, font.Size, layoutRectangle, StringFormatExtensions.ToGdiStringFormat(shape.TextFormat));
			ApplyProjection(graphicsPath, shape);
			gdiGraphicsPath.AddPath(graphicsPath, connect: true);
		}

		/// <summary>
		/// Transforms the temporary path in place with the matrix built from the shape's LeftTop,
		/// RightTop and LeftBottom corners; the matrix is disposed once it has been applied.
		/// </summary>
		private static void ApplyProjection(System.Drawing.Drawing2D.GraphicsPath gdiGraphicsPath, RectangleProjectedShape projectedShape)
		{
			using System.Drawing.Drawing2D.Matrix matrix = MatrixFactory.CreateRotationMatrix(projectedShape.LeftTop, projectedShape.RightTop, projectedShape.LeftBottom);
			gdiGraphicsPath.Transform(matrix);
		}

		#endregion
	}
}
