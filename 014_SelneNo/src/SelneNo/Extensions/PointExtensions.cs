/*
 * Converts SelneNo point arrays to floating-point arrays and to System.Drawing points, replacing
 * any NaN or infinite coordinate with 0 on the way to GDI+.
 */
namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="Point"/> and <see cref="PointF"/> arrays
	/// </summary>
	public static class PointExtensions
	{

		#region Methods

		public static PointF[] ToPointsArray(Point[] points)
		{
			// A null array gives null; otherwise each Point is assigned into the PointF array
			// through its conversion to PointF.
			PointF[] newPoints = null;
			if (points != null)
			{
				newPoints = new PointF[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					newPoints[i] = points[i];
				}
			}

			return newPoints;
		}

		public static System.Drawing.PointF[] ToGdiPoints(this PointF[] points)
		{
			// A null array gives null; otherwise every element is sanitized through ToGdiPoint.
			System.Drawing.PointF[] systemPoints = null;
			if (points != null)
			{
				systemPoints = new System.Drawing.PointF[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					systemPoints[i] = points[i].ToGdiPoint();
				}
			}

			return systemPoints;
		}

		public static System.Drawing.PointF ToGdiPoint(this PointF point)
		{
			point = point.SanitizePoint();
			return new System.Drawing.PointF(point.X, point.Y);
		}

		private static PointF SanitizePoint(this PointF point)
		{
			float newY;
			var x = point.X;
			var y = point.Y;
			// Each coordinate is checked on its own, so (NaN, 5) becomes (0, 5) and (3, −∞)
			// becomes (3, 0).
			float newX = ((float.IsNaN(x) || float.IsInfinity(x)) ? 0f : point.X);
			newY = ((float.IsNaN(y) || float.IsInfinity(y)) ? 0f : point.Y);
			PointF sanitized = new PointF(newX, newY);
			return sanitized;
		}
		#endregion
	}
}
