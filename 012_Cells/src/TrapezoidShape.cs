/*
 * Draws a trapezoid whose slanted sides inset 20% of the width at the edge chosen by
 * ShapeSettings.ShapeKind, and narrows the text box to the middle 60%.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TrapezoidShape : ShapeBase3
{
	internal override GraphicsPath CreatePath( RectangleF rect )
	{
		PointF[] pts;
		float x = rect.X;
		float y = rect.Y;
		float w = rect.Width;
		float h = rect.Height;
		pts = new PointF[4];

		switch ( ShapeSettings.ShapeKind )
		{
			// Other kinds leave all four points at (0, 0).
			default:
				break;

			// [_____]
			case 1:
			case 4:
				// For a 100 by 50 rectangle at (0, 0): (0,0), (100,0), (80,50), (20,50).
				pts[0] = new PointF( x, y );
				pts[1] = new PointF( x + w, y );
				pts[2] = new PointF( x + 0.8f * w, y + h );
				pts[3] = new PointF( x + 0.2f * w, y + h );
				break;

			// [/  \]
			case 2:
			case 3:
				pts[0] = new PointF( x + rect.Width * 0.2f, y );
				pts[1] = new PointF( x + w * 0.8f, y );
				pts[2] = new PointF( x + w, y + h );
				pts[3] = new PointF( x, y + h );
				break;
		}
		GraphicsPath polygon = new GraphicsPath();
		polygon.AddPolygon( pts );
		return polygon;
	}

	internal override void DrawText( RectangleF rect )
	{
		rect = GetTransformedRectangle( rect );
		base.DrawText( rect );
	}

	private RectangleF GetTransformedRectangle( RectangleF rect )
	{
		// Starts one fifth in and spans 0.6 of the width, matching the 20% to 80% band; a width of
		// 100 gives x from 20 to 80.
		float x = rect.X + rect.Width / 5f;
		float y = rect.Y;
		return new RectangleF( x, y, 0.6f * rect.Width, rect.Height );
	}
}
