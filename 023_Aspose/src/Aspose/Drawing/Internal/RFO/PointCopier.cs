/*
 * Copies color points by rebuilding each fore and back color from its ARGB integer, so every copy
 * holds new Color2 values with the same components.
 */
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.RFO
{
	internal static class PointCopier
	{
		public static ColorPoint CopyPoint(ColorPoint point)
		{
			ColorPoint copy = null;
			if (point != null)
			{
				copy = new ColorPoint();
				copy.SetForeColor(Color2.FromArgb(point.GetForeColor().ToArgb()));
				copy.SetBackColor(Color2.FromArgb(point.GetBackColor().ToArgb()));
			}
			return copy;
		}
		public static ColorPoint[] CopyPoints(ColorPoint[] points)
		{
			// A null array comes back as null; otherwise the result has the same length, with one
			// new point per slot in the same order.
			ColorPoint[] copies = null;
			if (points != null)
			{
				copies = new ColorPoint[points.Length];
				for (int i = 0; i < copies.Length; i++)
				{
					ColorPoint source = points[i];
					ColorPoint copy = new ColorPoint();
					copy.SetForeColor(Color2.FromArgb(source.GetForeColor().ToArgb()));
					copy.SetBackColor(Color2.FromArgb(source.GetBackColor().ToArgb()));
					copies[i] = copy;
				}
			}
			return copies;
		}
	}

}
