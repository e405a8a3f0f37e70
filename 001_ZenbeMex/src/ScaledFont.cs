/*
 * Font type that passes its size, style and match straight to FontBase.
 */
using System.Drawing;

internal sealed class ScaledFont : FontBase
{
	public ScaledFont(float d, FontStyle e, FontMatch x) : base(d, e, x)
	{
	}
}
