/*
 * Mutable 2D point with double coordinates and an optional anchor list. MoveBy offsets it in
 * place, and Append passes it through an AffineMatrix3 that writes the result straight back into x
 * and y. Both clone methods copy only the coordinates, so a clone has no anchor.
 */
using System;

internal sealed class Point2D : ICloneablePath, ICloneable
{
	private double x;

	private double y;

	private TypedItemList anchor;

	internal Point2D(double x, double y)
	{
		this.x = x;
		this.y = y;
	}

	public double GetX()
	{
		return this.x;
	}

	internal void SetX(double value)
	{
		this.x = value;
	}

	public double GetY()
	{
		return this.y;
	}

	internal void SetY(double value)
	{
		this.y = value;
	}

	internal TypedItemList GetAnchor()
	{
		return this.anchor;
	}

	internal void SetAnchor(TypedItemList value)
	{
		this.anchor = value;
	}

	public ICloneablePath Clone2()
	{
		return new Point2D(this.x, this.y);
	}

	public void MoveBy(double dx, double dy)
	{
		this.x += dx;
		this.y += dy;
	}

	public void Append(AffineMatrix3 transformer)
	{
		transformer.Transform(this.x, this.y, out this.x, out this.y);
	}

	public object Clone()
	{
		return new Point2D(this.x, this.y);
	}
}
