/*
 * Converts between a shape's given box and the box stored on it when its rotation is near a
 * quarter or three-quarter turn. IsQuarterTurned classifies the angle, and SwapDimensions
 * exchanges width and height about a fixed center. SetBounds and SetFromCoordinates apply the swap
 * before writing to the shape, and FromShape applies it after reading.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal sealed class RotatedBounds
{
	internal double left;

	internal double top;

	internal double width;

	internal double height;

	internal RotatedBounds(double left, double top, double width, double height)
	{
		this.left = left;
		this.top = top;
		this.width = width;
		this.height = height;
	}

	internal void SwapDimensions()
	{
		// The center is kept fixed: left 0, top 0, width 100, height 40 becomes left 30, top -30,
		// width 40, height 100, with the center still at (50, 20).
		this.left += (this.width - this.height) / 2;
		this.top += (this.height - this.width) / 2;
		double num = this.width;
		this.width = this.height;
		this.height = num;
	}

	internal static bool IsQuarterTurned(double angle)
	{
		// The angle is normalized into [0, 360), so -90 becomes 270 and counts as turned. NaN
		// fails every range and reaches the throw.
		angle %= 360;
		if (angle < 0)
		{
			angle += 360;
		}
		if (angle >= 0 && angle < 45)
		{
			return false;
		}
		if (angle >= 45 && angle < 135)
		{
			return true;
		}
		if (angle >= 135 && angle < 225)
		{
			return false;
		}
		if (angle >= 225 && angle < 315)
		{
			return true;
		}
		if (angle >= 315)
		{
			return false;
		}
		throw new InvalidOperationException(iEb.i(-613365565));
	}

	internal static void SetFromCoordinates(ShapeBase shape, double x1, double x2, double y1, double y2)
	{
		// Endpoints may arrive in either order. They are sorted so width and height are
		// non-negative, and each value then passes through Ag.o.
		double num = x1;
		if (x1 > x2)
		{
			x1 = x2;
			x2 = num;
		}
		num = y1;
		if (y1 > y2)
		{
			y1 = y2;
			y2 = num;
		}
		RotatedBounds.SetBounds(shape, Ag.o(x1), Ag.o(y1), Ag.o(x2 - x1), Ag.o(y2 - y1));
	}

	internal static void SetBounds(ShapeBase shape, double left, double top, double width, double height)
	{
		RotatedBounds bounds = new RotatedBounds(left, top, width, height);
		if (RotatedBounds.IsQuarterTurned(shape.Rotation))
		{
			bounds.SwapDimensions();
		}
		shape.Left = bounds.left;
		shape.Top = bounds.top;
		shape.dc(bounds.width);
		shape.ec(bounds.height);
	}

	internal static RotatedBounds FromShape(ShapeBase shape)
	{
		RotatedBounds bounds = new RotatedBounds(shape.Left, shape.Top, shape.Width, shape.Height);
		if (RotatedBounds.IsQuarterTurned(shape.Rotation))
		{
			bounds.SwapDimensions();
		}
		return bounds;
	}
}
