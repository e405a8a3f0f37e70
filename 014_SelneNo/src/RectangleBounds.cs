/*
 * Holds four double-precision edges and an order value, and converts to and from an integer
 * Rectangle. Width and Height are plain differences, so they come out negative when the edges are
 * inverted.
 */
using System;
using SelneNo;

internal sealed class RectangleBounds {
	private double left;
	private double top;
	private double right;
	private double bottom;
	private Int32 order;

	public RectangleBounds() {
	}

	public double GetLeft() {
		return left;
	}

	public void SetLeft(double value) {
		left = value;
	}

	public double GetTop() {
		return top;
	}

	public void SetTop(double value) {
		top = value;
	}

	public double GetRight() {
		return right;
	}

	public void SetRight(double value) {
		right = value;
	}

	public double GetBottom() {
		return bottom;
	}

	public void SetBottom(double value) {
		bottom = value;
	}

	public Int32 GetOrder() {
		return order;
	}

	public void SetOrder(Int32 value) {
		order = value;
	}

	public Rectangle ToRectangle() {
		// Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
		return Rectangle.FromLeftTopRightBottom(
			(Int32)Math.Round(this.GetLeft()),
			(Int32)Math.Round(this.GetTop()),
			(Int32)Math.Round(this.GetRight()),
			(Int32)Math.Round(this.GetBottom()));
	}

	/// <summary>
	/// Sets only the four edges. order is left unchanged.
	/// </summary>
	public void FromRectangle(Rectangle value) {
		this.SetLeft(value.Left);
		this.SetTop(value.Top);
		this.SetRight(value.Right);
		this.SetBottom(value.Bottom);
	}
	internal double Width() {
		return this.GetRight() - this.GetLeft();
	}

	internal double Height() {
		return this.GetBottom() - this.GetTop();
	}
}
