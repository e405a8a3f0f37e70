/*
 * Copies integer and float rectangles, and merges two float rectangles. UnionRect takes the
 * smaller imx() and ina(), then subtracts them from the larger b() and m() to get the last two
 * constructor arguments.
 */
using System;

internal static class RectExtensions
{
	public static ImageRegion CopyIntRect(ImageRegion region)
	{
		return new ImageRegion(region.GetLeft(), region.GetTop(), region.c(), region.t());
	}

	public static FloatRect CopyFloatRect(FloatRect rect)
	{
		return new FloatRect(rect.imx(), rect.ina(), rect.c(), rect.t());
	}

	public static FloatRect UnionRect(FloatRect first, FloatRect second)
	{
		float imx = Math.Min(first.imx(), second.imx());
		float ina = Math.Min(first.ina(), second.ina());
		float num = Math.Max(first.b(), second.b()) - imx;
		float num2 = Math.Max(first.m(), second.m()) - ina;
		return new FloatRect(imx, ina, num, num2);
	}
}
