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
	/// <summary>
	/// A negative factor darkens toward black by (1+factor), so -0.3 scales 200 to 140. A positive
	/// factor moves toward white, so 0.5 lifts 100 to 177. Alpha is kept. The factor must stay in
	/// -1..1 or the channels leave 0..255 and FromArgb throws.
	/// </summary>
	public static Color ShadeColor(Color color, float factor)
	{
		if (factor == 0f)
		{
			return color;
		}
		float num = (float)((int)color.R);
		float num2 = (float)((int)color.G);
		float num3 = (float)((int)color.B);
		if (factor < 0f)
		{
			factor = 1f + factor;
			num *= factor;
			num2 *= factor;
			num3 *= factor;
		}
		else
		{
			num = (255f - num) * factor + num;
			num2 = (255f - num2) * factor + num2;
			num3 = (255f - num3) * factor + num3;
		}
		return Color.FromArgb((int)color.A, (int)num, (int)num2, (int)num3);
	}

} // struct ColorShader
