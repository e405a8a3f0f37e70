/*
 * Holds stroke settings with defaults of transparent colour, visible, both indexes -1, an empty
 * dash pattern, a dash offset of -1, and the other factors set to 1.
 */
using System.Drawing;
using System.Web;
using SD = System.Drawing;

internal sealed class StrokeStyle
{
	internal float lineWidth;
	internal Color color = Color.Transparent;
	internal bool isVisible = true;
	internal int firstIndex = -1;
	internal int secondIndex = -1;
	internal float[] dashPattern = new float[0];
	internal float dashOffset = -1f;
	internal float miterLimit = 1f;
	internal float opacity = 1f;
	internal float tolerance = 1f;
	internal float scale = 1f;
	public StrokeStyle()
	{
	}
}
