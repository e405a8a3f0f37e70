/*
 * A mutable double-precision 2D point with component-wise arithmetic, tolerance-based equality and
 * distance helpers. Every operator and named method (Add, Subtract, Multiply, Divide) builds a new
 * PointD from the getters, so the operands are never modified. The int overloads apply the same
 * scalar to both coordinates. Equality compares each coordinate within 1e-13 rather than exactly.
 */
using System;
using System.Globalization;
using Aspose.PSD;

namespace Aspose.FileFormats.Psd.Projective
{
	[Serializable]
	internal struct PointD
	{
		/// <summary>
		/// Shared default instance at (0, 0), returned by GetEmpty.
		/// </summary>
		private static readonly PointD empty;
		private double x;
		private double y;

		static PointD()
		{
			empty = default(PointD);
		}

		public PointD(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public PointD(Point point)
		{
			x = point.X;
			y = point.Y;
		}

		public static PointD GetEmpty()
		{
			return empty;
		}

		/// <summary>
		/// Exact comparison with zero, unlike operator ==, which allows a 1e-13 tolerance.
		/// </summary>
		public bool IsZero()
		{
			return GetX() == 0d && GetY() == 0d;
		}

		public double GetX()
		{
			return x;
		}

		public void SetX(double value)
		{
			x = value;
		}

		public double GetY()
		{
			return y;
		}

		public void SetY(double value)
		{
			y = value;
		}

		public static PointD operator +(PointD left, PointD right)
		{
			return new PointD(left.GetX() + right.GetX(), left.GetY() + right.GetY());
		}

		public static PointD Add(PointD left, PointD right)
		{
			return new PointD(left.GetX() + right.GetX(), left.GetY() + right.GetY());
		}

		public static PointD operator -(PointD left, PointD right)
		{
			return new PointD(left.GetX() - right.GetX(), left.GetY() - right.GetY());
		}

		public static PointD Subtract(PointD left, PointD right)
		{
			return new PointD(left.GetX() - right.GetX(), left.GetY() - right.GetY());
		}

		/// <summary>
		/// Adds the same integer to both coordinates, so (1.5, 2) + 3 gives (4.5, 5).
		/// </summary>
		public static PointD operator +(PointD point, int value)
		{
			return new PointD(point.GetX() + value, point.GetY() + value);
		}

		public static PointD Add(PointD point, int value)
		{
			return new PointD(point.GetX() + value, point.GetY() + value);
		}

		public static PointD operator -(PointD point, int value)
		{
			return new PointD(point.GetX() - value, point.GetY() - value);
		}

		public static PointD Subtract(PointD point, int value)
		{
			return new PointD(point.GetX() - value, point.GetY() - value);
		}

		public static PointD operator *(PointD point, int value)
		{
			return new PointD(point.GetX() * value, point.GetY() * value);
		}

		/// <summary>
		/// Component-wise product, not a dot product: (2, 3) * (4, 5) gives (8, 15).
		/// </summary>
		public static PointD operator *(PointD left, PointD right)
		{
			return new PointD(left.GetX() * right.GetX(), left.GetY() * right.GetY());
		}

		public static PointD Multiply(PointD point, int value)
		{
			return new PointD(point.GetX() * value, point.GetY() * value);
		}

		/// <summary>
		/// The int is widened to double, so (3, 5) / 2 gives (1.5, 2.5); dividing by zero yields
		/// infinity or NaN instead of throwing.
		/// </summary>
		public static PointD operator /(PointD point, int value)
		{
			return new PointD(point.GetX() / value, point.GetY() / value);
		}

		public static PointD operator /(PointD left, PointD right)
		{
			return new PointD(left.GetX() / right.GetX(), left.GetY() / right.GetY());
		}

		public static PointD Divide(PointD point, double value)
		{
			return new PointD(point.GetX() / value, point.GetY() / value);
		}

		/// <summary>
		/// Points are equal when each coordinate differs by less than 1e-13, so (1, 1) equals (1 +
		/// 1e-14, 1).
		/// </summary>
		public static bool operator ==(PointD left, PointD right)
		{
			return Math.Abs(left.GetX() - right.GetX()) < 1e-13 && Math.Abs(left.GetY() - right.GetY()) < 1e-13;
		}

		/// <summary>
		/// Exact logical negation of ==, using the same 1e-13 tolerance.
		/// </summary>
		public static bool operator !=(PointD left, PointD right)
		{
			return Math.Abs(left.GetX() - right.GetX()) >= 1e-13 || Math.Abs(left.GetY() - right.GetY()) >= 1e-13;
		}

		/// <summary>
		/// Euclidean distance, so from (0, 0) to (3, 4) it is 5.
		/// </summary>
		public double DistanceTo(PointD other)
		{
			double dx = GetX() - other.GetX();
			double dy = GetY() - other.GetY();
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Skips the square root, so (0, 0) against a Point at (3, 4) gives 25. It takes a Point
		/// rather than a PointD.
		/// </summary>
		public double SquaredDistanceTo(Point other)
		{
			double dx = GetX() - other.X;
			double dy = GetY() - other.Y;
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Any object that is not a PointD, null included, is unequal; otherwise the tolerance of
		/// == applies.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is PointD))
			{
				return false;
			}

			return this == (PointD)obj;
		}

		public override int GetHashCode()
		{
			return GetX().GetHashCode() ^ GetY().GetHashCode();
		}

		public override string ToString()
		{
			// Uses the invariant culture, so the decimal separator doesn't depend on the current
			// locale; the format string comes from Point.abdq.
			return string.Format(CultureInfo.InvariantCulture, Point.abdq, GetX(), GetY());
		}

		/// <summary>
		/// Distance from the origin, the same as DistanceTo(GetEmpty()).
		/// </summary>
		public double Length()
		{
			return Math.Sqrt(GetX() * GetX() + GetY() * GetY());
		}
	}
}
