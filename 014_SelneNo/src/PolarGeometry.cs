/*
 * Converts pixel coordinates to polar form around a center. It also collects every non-background
 * pixel of an image with its polar coordinates, scanning rows from bottom to top.
 */
using System.Collections.Generic;
using SelneNo;

internal static class PolarGeometry {
	
	public static DoublePoint2 ToPolar(Point point, Point origin) {
		int dx = (point.X - origin.X);
		// Y is negated so angles grow counterclockwise on a y-down grid. A point one pixel above
		// the origin gives dx 0 and dy 1, so atan2 is π/2, which becomes 90 degrees at distance 1.
		int dy = ((point.Y - origin.Y) 
					* -1);
		double distance = System.Math.Sqrt(((double)(((dx * dx) 
									+ (dy * dy)))));
		return new DoublePoint2((System.Math.Atan2(dy, dx) 
						* 57.29577951308232), distance);
	}
	
	public static double SignedTriangleArea(Point a, Point b, Point c) {
		// The products are int, then widened to double.
		double negative = (((b.X * a.Y) 
					+ (c.X * b.Y)) 
					+ (a.X * c.Y));
		// The result is twice the signed area, using the shoelace terms. For (0,0), (1,0), (0,1)
		// the positive sum is 1 and the negative sum is 0, so the result is 1.
		return (((a.X * b.Y) + (b.X * c.Y)) 
					+ ((c.X * a.Y) - negative));
	}
	
	public static List<ElementPosition> CollectPolarPoints(RasterImage image, int[] pixels, int background, ElementPosition center) {
		List<ElementPosition> result = new List<ElementPosition>();
		int lastRow = (image.Height - 1);
		int width = image.Width;
		int y;
		for (y = lastRow; (y >= 0); y--) {
			int x;
			for (x = 0; (x < width); x++) {
				int index = ((y * width) 
							+ x);
				if ((pixels[index] != background)) {
					Point point = new Point(x, y);
					DoublePoint2 polar = PolarGeometry.ToPolar(point, center.GetPosition());
					result.Add(new ElementPosition(polar, point));
				}
			}
		}
		return result;
	}
}
