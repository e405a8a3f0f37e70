/*
 * Replaces a color's red, green and blue with black, or with white when built with true, and keeps
 * its alpha.
 */
using System.Drawing;

internal sealed class AlphaTint : ColorTransform
{
	private bool useWhite;

	public AlphaTint(bool white)
	{
		useWhite = white;
	}

	public override Color Transform(Color color)
	{
		if (!useWhite)
		{
			return Color.FromArgb(color.A, Color.Black);
		}
		return Color.FromArgb(color.A, Color.White);
	}
}
