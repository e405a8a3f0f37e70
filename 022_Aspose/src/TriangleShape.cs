using System;

/// <summary>
/// Three points that are moved and transformed together.
/// </summary>
internal sealed class TriangleShape : IAffineMatrix, ICloneable
{
	private double x1;
	private double x2;
	private double x3;
	private double y1;
	private double y2;
	private double y3;
	/// <summary>
	/// The clip path is not copied by GetInverse or Clone.
	/// </summary>
	private TypedItemList clipPath;

	/// <summary>
	/// Initializes a new instance of the <see cref="TriangleShape"/> class.
	/// </summary>
	internal TriangleShape(double x1, double y1, double x2, double y2, double x3, double y3)
	{
		this.x1 = x1;
		this.y1 = y1;
		this.x2 = x2;
		this.y2 = y2;
		this.x3 = x3;
		this.y3 = y3;
	}

	/// <summary>
	/// Gets the first point X coordinate.
	/// </summary>
	public double GetX1()
	{
		return this.x1;
	}

	/// <summary>
	/// Sets the first point X coordinate.
	/// </summary>
	internal void SetX1(double value)
	{
		this.x1 = value;
	}

	/// <summary>
	/// Gets the first point Y coordinate.
	/// </summary>
	public double GetY1()
	{
		return this.y1;
	}

	/// <summary>
	/// Sets the first point Y coordinate.
	/// </summary>
	internal void SetY1(double value)
	{
		this.y1 = value;
	}

	/// <summary>
	/// Gets the second point X coordinate.
	/// </summary>
	public double GetX2()
	{
		return this.x2;
	}

	/// <summary>
	/// Sets the second point X coordinate.
	/// </summary>
	internal void SetX2(double value)
	{
		this.x2 = value;
	}

	/// <summary>
	/// Gets the second point Y coordinate.
	/// </summary>
	public double GetY2()
	{
		return this.y2;
	}

	/// <summary>
	/// Sets the second point Y coordinate.
	/// </summary>
	internal void SetY2(double value)
	{
		this.y2 = value;
	}

	/// <summary>
	/// Gets the third point X coordinate.
	/// </summary>
	public double GetX3()
	{
		return this.x3;
	}

	/// <summary>
	/// Sets the third point X coordinate.
	/// </summary>
	internal void SetX3(double value)
	{
		this.x3 = value;
	}

	/// <summary>
	/// Gets the third point Y coordinate.
	/// </summary>
	public double GetY3()
	{
		return this.y3;
	}

	/// <summary>
	/// Sets the third point Y coordinate.
	/// </summary>
	internal void SetY3(double value)
	{
		this.y3 = value;
	}

	/// <summary>
	/// Gets the clip path.
	/// </summary>
	internal TypedItemList GetClipPath()
	{
		return this.clipPath;
	}

	/// <summary>
	/// Sets the clip path.
	/// </summary>
	internal void SetClipPath(TypedItemList value)
	{
		this.clipPath = value;
	}

	/// <summary>
	/// Returns a copy of the points without the clip path.
	/// </summary>
	public IAffineMatrix GetInverse()
	{
		// This returns an identical copy; it does not invert anything.
		return new TriangleShape(this.x1, this.y1, this.x2, this.y2, this.x3, this.y3);
	}

	/// <summary>
	/// Moves all points by the specified offsets.
	/// </summary>
	public void Translate(double x, double y)
	{
		this.x1 += x;
		this.y1 += y;
		this.x2 += x;
		this.y2 += y;
		this.x3 += x;
		this.y3 += y;
	}

	/// <summary>
	/// Transforms all points using the specified matrix.
	/// </summary>
	public void Multiply(ExportSettings matrix)
	{
		// Each point is replaced in place by its transformed value.
		matrix.Transform(this.x1, this.y1, out this.x1, out this.y1);
		matrix.Transform(this.x2, this.y2, out this.x2, out this.y2);
		matrix.Transform(this.x3, this.y3, out this.x3, out this.y3);
	}

	/// <summary>
	/// Returns a copy of the points without the clip path.
	/// </summary>
	public object Clone()
	{
		return new TriangleShape(this.x1, this.y1, this.x2, this.y2, this.x3, this.y3);
	}
}
