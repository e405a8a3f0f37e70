using System;
using System.Drawing;

internal static class GeometryHelper
{
	/// <summary>
	/// Checks if there is a rotation of a shape by more than 0.3 degree
	/// </summary>
	internal static bool IsAngleSignificant(in TransformMatrix transform)
	{
		// Sine of the angle from the normalized (cdpj, cdpl) pair. For example, cdpj = -1 and cdpl
		// = 0 give a sine of 1, which is 90 degrees. A negative cdpl maps the angle to 180 minus
		// it. An undefined sine gives a NaN angle, which fails the final test.
		var sinAlpha = -transform.cdpj() / Math.Sqrt(Math.Pow(transform.cdpj(), 2)
			+ Math.Pow(transform.cdpl(), 2));
		var angle = Math.Asin(sinAlpha) * 180 / Math.PI;
		if (transform.cdpl() < 0)
			angle = 180 - angle;
		return System.Math.Abs(angle) > 0.3f;
	}

	internal static PointF FlipY(fcr baseRenderer, PointF point)
	{
		return new PointF(point.X, baseRenderer.bebt() - point.Y);
	}
}
