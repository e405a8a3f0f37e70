/*
 * Lightens or darkens a color's RGB channels by a signed factor, keeping alpha unchanged.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal struct ColorShader
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly float DarkenFactor = 0.3f;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly float LightenFactor = 0.5f;
	public static Color ShadeColor(Color color, float factor)
	{
		if (factor == 0f)
		{
			return color;
		}
		float red = color.R;
		float green = color.G;
		float blue = color.B;
		// A negative factor scales the channels toward zero, so -0.3 turns R=200 into 200×0.7=140.
		// A positive factor moves them toward 255, so 0.5 turns R=100 into 177.5, cast to 177.
		// Factors beyond ±1 push channels outside 0..255, which Color.FromArgb rejects with an
		// ArgumentException.
		if (factor < 0f)
		{
			factor = 1f + factor;
			red *= factor;
			green *= factor;
			blue *= factor;
		}
		else
		{
			red = (255f - red) * factor + red;
			green = (255f - green) * factor + green;
			blue = (255f - blue) * factor + blue;
		}
		return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
	}

} // struct ColorShader
