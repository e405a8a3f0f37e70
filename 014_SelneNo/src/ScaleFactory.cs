/*
 * Rounds a size with SizeRounding and pairs the rounded size with a scale transform that maps the
 * original size onto it.
 */
using System.Drawing;

internal static class ScaleFactory
{
	public static SizedHandle CreateScale(SizeF size)
	{
		SizeF roundedSize = SizeRounding.RoundSize(size);
		Transform2D transform = ComputeScale(roundedSize, size);
		return new SizedHandle(roundedSize, transform);
	}

	private static Transform2D ComputeScale(SizeF roundedSize, SizeF size)
	{
		// Each factor is the rounded dimension over the original; if a width of 12.5 rounds to 10,
		// the x factor is 0.8. A zero original dimension gives an infinite or NaN factor under
		// float division.
		float x = roundedSize.Width / size.Width;
		float y = roundedSize.Height / size.Height;
		Transform2D transform = new Transform2D();
		transform.Scale(x, y);
		return transform;
	}
}
