/*
 * Scales a line style's pattern by dividing each entry by scale times five, so an entry of 10 at
 * scale 2 becomes 1.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

internal partial class CadLineStyleScaler
{
	internal static float[] GetLineStylePattern(CadLineStyle style, double scale)
	{
		// Zero scale returns null.
		if (scale == 0.0)
		{
			return null;
		}
		float[] array = bsqr(style);
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i] /= (float)scale * 5f;
			}
		}
		return array;
	}
}
