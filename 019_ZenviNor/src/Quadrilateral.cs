/*
 * Represents four corners in a fixed order (top-left, top-right, bottom-right, bottom-left) stored
 * as PointD values; every constructor, array conversion and enumeration keeps that order. It can
 * be built from eight coordinates, four points, a Rectangle or edge values. It derives the
 * axis-aligned extents, the diagonal intersection and a text form. Translation, scaling and
 * division return new instances by applying the same PointD operator to each corner, and equality
 * compares the corners pairwise by position.
 */
using System;
using System.Collections;
using System.Globalization;
using ZenviNor;

[Serializable]
[StringValue]
internal struct Quadrilateral : IEnumerable
{
	private PointD topLeft;

	private PointD topRight;

	private PointD bottomRight;

	private PointD bottomLeft;

	public Quadrilateral(double[] values) : this()
	{
		// Expects x,y pairs in corner order, the same layout ToArray produces, so the two
		// round-trip.
		if (values == null || values.Length != 8)
		{
			throw new FormatException(ResourceStrings2.GetString(-923772215));
		}
		SetTopLeft(new PointD(values[0], values[1]));
		SetTopRight(new PointD(values[2], values[3]));
		SetBottomRight(new PointD(values[4], values[5]));
		SetBottomLeft(new PointD(values[6], values[7]));
	}

	/// <summary>
	/// The Top edge gives the two top corners and the Bottom edge the two bottom ones.
	/// </summary>
	public Quadrilateral(Rectangle rect) : this()
	{
		SetTopLeft(new PointD(rect.Left, rect.Top));
		SetTopRight(new PointD(rect.Right, rect.Top));
		SetBottomRight(new PointD(rect.Right, rect.Bottom));
		SetBottomLeft(new PointD(rect.Left, rect.Bottom));
	}

	/// <summary>
	/// Uses the same corner layout as the Rectangle constructor, built from raw edge values.
	/// </summary>
	internal Quadrilateral(double left, double top, double right, double bottom) : this()
	{
		SetTopLeft(new PointD(left, top));
		SetTopRight(new PointD(right, top));
		SetBottomRight(new PointD(right, bottom));
		SetBottomLeft(new PointD(left, bottom));
	}

	/// <summary>
	/// Points are taken in corner order, from index 0 top-left through index 3 bottom-left.
	/// </summary>
	internal Quadrilateral(PointD[] points) : this()
	{
		if (points == null || points.Length != 4)
		{
			throw new FormatException(ResourceStrings2.GetString(-923772258));
		}
		SetTopLeft(points[0]);
		SetTopRight(points[1]);
		SetBottomRight(points[2]);
		SetBottomLeft(points[3]);
	}

	internal Quadrilateral(PointD topLeftPoint, PointD topRightPoint, PointD bottomRightPoint, PointD bottomLeftPoint) : this()
	{
		SetTopLeft(topLeftPoint);
		SetTopRight(topRightPoint);
		SetBottomRight(bottomRightPoint);
		SetBottomLeft(bottomLeftPoint);
	}

	public double[] ToArray()
	{
		double[] result = new double[8];
		result[0] = TopLeft().GetX();
		result[1] = TopLeft().GetY();
		result[2] = TopRight().GetX();
		result[3] = TopRight().GetY();
		result[4] = BottomRight().GetX();
		result[5] = BottomRight().GetY();
		result[6] = BottomLeft().GetX();
		result[7] = BottomLeft().GetY();
		return result;
	}

	/// <summary>
	/// True only when IsZero holds for all four corners; a single corner failing it gives false.
	/// </summary>
	public bool IsValid()
	{
		return TopLeft().IsZero() && TopRight().IsZero() && BottomRight().IsZero() && BottomLeft().IsZero();
	}

	public PointD[] Corners()
	{
		PointD[] result = new PointD[4];
		result[0] = TopLeft();
		result[1] = TopRight();
		result[2] = BottomRight();
		result[3] = BottomLeft();
		return result;
	}

	/// <summary>
	/// Intersects the diagonals TL-BR and TR-BL, each written as dx*y - dy*x = c. For the square
	/// (0,0),(10,0),(10,10),(0,10): c1=0, c2=-100, y=1000/200=5, x=(0+1000)/200=5. Doubles do not
	/// throw, so parallel diagonals give infinity or NaN.
	/// </summary>
	public PointD ComputeIntersection()
	{
		double dx1 = BottomRight().GetX() - TopLeft().GetX();
		double dy1 = BottomRight().GetY() - TopLeft().GetY();
		double c1 = dx1 * TopLeft().GetY() - dy1 * TopLeft().GetX();
		double dx2 = BottomLeft().GetX() - TopRight().GetX();
		double dy2 = BottomLeft().GetY() - TopRight().GetY();
		double c2 = dx2 * TopRight().GetY() - dy2 * TopRight().GetX();
		double y = (dy2 * c1 - dy1 * c2) / (dy2 * dx1 - dy1 * dx2);
		double x = (dx2 * c1 - dx1 * c2) / (dy2 * dx1 - dy1 * dx2);
		return new PointD(x, y);
	}

	public double GetMinX()
	{
		// Takes the extent over all four corners regardless of which corner is where, so x values
		// 0, 10, 12, 2 give 0 here and 12 for GetMaxX.
		return Math.Min(TopLeft().GetX(), Math.Min(TopRight().GetX(), Math.Min(BottomRight().GetX(), BottomLeft().GetX())));
	}

	public double GetMaxX()
	{
		return Math.Max(TopLeft().GetX(), Math.Max(TopRight().GetX(), Math.Max(BottomRight().GetX(), BottomLeft().GetX())));
	}

	public double GetMinY()
	{
		return Math.Min(TopLeft().GetY(), Math.Min(TopRight().GetY(), Math.Min(BottomRight().GetY(), BottomLeft().GetY())));
	}

	public double GetMaxY()
	{
		return Math.Max(TopLeft().GetY(), Math.Max(TopRight().GetY(), Math.Max(BottomRight().GetY(), BottomLeft().GetY())));
	}

	/// <summary>
	/// This is the width of the axis-aligned bounding box, not of an edge: the example above gives
	/// 12 even though the top edge is 10 long.
	/// </summary>
	public double Width()
	{
		return GetMaxX() - GetMinX();
	}

	public double Height()
	{
		return GetMaxY() - GetMinY();
	}

	internal PointD TopLeft()
	{
		return topLeft;
	}

	internal void SetTopLeft(PointD value)
	{
		topLeft = value;
	}

	internal PointD TopRight()
	{
		return topRight;
	}

	internal void SetTopRight(PointD value)
	{
		topRight = value;
	}

	internal PointD BottomRight()
	{
		return bottomRight;
	}

	internal void SetBottomRight(PointD value)
	{
		bottomRight = value;
	}

	internal PointD BottomLeft()
	{
		return bottomLeft;
	}

	internal void SetBottomLeft(PointD value)
	{
		bottomLeft = value;
	}

	/// <summary>
	/// The PointF offset is widened to PointD and added to every corner; Translate does the same
	/// with a PointD.
	/// </summary>
	public static Quadrilateral operator +(Quadrilateral quad, PointF offset)
	{
		PointD delta = new PointD(offset.X, offset.Y);
		return new Quadrilateral(quad.TopLeft() + delta, quad.TopRight() + delta, quad.BottomRight() + delta, quad.BottomLeft() + delta);
	}

	public static Quadrilateral operator -(Quadrilateral quad, PointF offset)
	{
		PointD delta = new PointD(offset.X, offset.Y);
		return new Quadrilateral(quad.TopLeft() - delta, quad.TopRight() - delta, quad.BottomRight() - delta, quad.BottomLeft() - delta);
	}

	public static bool operator ==(Quadrilateral a, Quadrilateral b)
	{
		return a.TopLeft() == b.TopLeft() && a.TopRight() == b.TopRight() && a.BottomRight() == b.BottomRight() && a.BottomLeft() == b.BottomLeft();
	}

	/// <summary>
	/// Logical negation of == by De Morgan: any single differing corner makes it true.
	/// </summary>
	public static bool operator !=(Quadrilateral a, Quadrilateral b)
	{
		return !(a.TopLeft() == b.TopLeft()) || !(a.TopRight() == b.TopRight()) || !(a.BottomRight() == b.BottomRight()) || !(a.BottomLeft() == b.BottomLeft());
	}

	/// <summary>
	/// Non-Quadrilateral objects, including null, give false; a boxed Quadrilateral is compared
	/// corner by corner like ==.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj is Quadrilateral)
		{
			var other = (Quadrilateral)obj;
			if (TopLeft() == other.TopLeft() && TopRight() == other.TopRight() && BottomRight() == other.BottomRight())
			{
				return BottomLeft() == other.BottomLeft();
			}
			return false;
		}
		return false;
	}

	public override int GetHashCode()
	{
		// XOR ignores corner order, so quadrilaterals with the same corners in a different order
		// hash alike; equal ones always hash alike.
		return TopLeft().GetHashCode() ^ TopRight().GetHashCode() ^ BottomRight().GetHashCode() ^ BottomLeft().GetHashCode();
	}

	public IEnumerator GetEnumerator()
	{
		// Enumerates a fresh array of the corners in corner order, boxing each PointD.
		return Corners().GetEnumerator();
	}

	public override string ToString()
	{
		CultureInfo invariantCulture = CultureInfo.InvariantCulture;
		// Rounds each coordinate to 10 decimal places and formats with the invariant culture so
		// the text does not vary with locale; the arguments follow ToArray order.
		return string.Format(invariantCulture, ResourceStrings2.GetString(-923772382), new object[8]
		{
			Math.Round(TopLeft().GetX(), 10),
			Math.Round(TopLeft().GetY(), 10),
			Math.Round(TopRight().GetX(), 10),
			Math.Round(TopRight().GetY(), 10),
			Math.Round(BottomRight().GetX(), 10),
			Math.Round(BottomRight().GetY(), 10),
			Math.Round(BottomLeft().GetX(), 10),
			Math.Round(BottomLeft().GetY(), 10)
		});
	}

	internal Quadrilateral Translate(PointD offset)
	{
		return new Quadrilateral(TopLeft() + offset, TopRight() + offset, BottomRight() + offset, BottomLeft() + offset);
	}

	internal Quadrilateral TranslateInverse(PointD offset)
	{
		return new Quadrilateral(TopLeft() - offset, TopRight() - offset, BottomRight() - offset, BottomLeft() - offset);
	}

	internal Quadrilateral Scale(PointD factor)
	{
		// Applies PointD's * operator with the same factor to every corner and returns a new
		// instance; Divide mirrors it with /.
		return new Quadrilateral(TopLeft() * factor, TopRight() * factor, BottomRight() * factor, BottomLeft() * factor);
	}

	internal Quadrilateral Divide(PointD divisor)
	{
		return new Quadrilateral(TopLeft() / divisor, TopRight() / divisor, BottomRight() / divisor, BottomLeft() / divisor);
	}
}
