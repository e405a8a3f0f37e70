/*
 * Returns a single rectangle centred inside an object's bounds. Depending on DefaultSizes.aqrh for
 * those bounds, it is sized from DefaultSizes.aqra or from each side scaled by ScaleSide.
 */
using SelneNo;
using System;

internal sealed class RectangleBoundsCalculator
{
	public static Rectangle[] ComputeSquareBounds(IObjectWithBounds objectWithBounds)
	{
		Rectangle bounds = objectWithBounds.Bounds;
		Rectangle[] array = new Rectangle[1];
		Rectangle rectangle = bounds;
		if (DefaultSizes.aqrh(bounds))
		{
			rectangle.Size = DefaultSizes.aqra;
			int side = ScaleSide(Math.Max(bounds.Width, bounds.Height));
			if (side <= bounds.Width && side <= bounds.Height)
			{
				rectangle.Size = new Size(side, side);
			}
		}
		else
		{
			int side = Math.Min(rectangle.Width, rectangle.Height);
			rectangle.Height = side;
			rectangle.Width = side;
			if (ScaleSide(bounds.Width) > DefaultSizes.aqra.Width)
			{
				rectangle.Width = ScaleSide(bounds.Width);
			}
			if (ScaleSide(bounds.Height) > DefaultSizes.aqra.Width)
			{
				rectangle.Height = ScaleSide(bounds.Height);
			}
		}
		Size size = rectangle.Size;
		// Centres the shape: bounds width 100 and shape width 40 shift X by 30.
		rectangle.X += (bounds.Width - size.Width) / 2;
		rectangle.Y += (bounds.Height - size.Height) / 2;
		array[0] = rectangle;
		return array;

		// Takes 4% of value when that reaches the minimum width, so 1000 gives 40 for a minimum of
		// 40; otherwise it caps value at the minimum.
		static int ScaleSide(int value)
		{
			Size minimum = DefaultSizes.aqra;
			if (value * 0.04 >= minimum.Width)
			{
				return (int)(value * 0.04);
			}
			return (value >= minimum.Width) ? minimum.Width : value;
		}
	}
}
