/*
 * Provides a fixed eight-color RGB palette and reports a color count of 3. GetData returns a new
 * palette with this one's colors copied into it.
 */
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class ColorPalette7 : ColorTableBase
{
	private Color5[] colors;

	private readonly int colorCount = 3;

	public ColorPalette7()
	{
		InitializeColors();
	}

	private void InitializeColors()
	{
		// The channels are 0 or 255, ordered so index bit 1 turns on red, bit 2 green and bit 4
		// blue, e.g. 3 is red plus green.
		colors = new Color5[8]
		{
			new Color5(0, 0, 0),
			new Color5(255, 0, 0),
			new Color5(0, 255, 0),
			new Color5(255, 255, 0),
			new Color5(0, 0, 255),
			new Color5(255, 0, 255),
			new Color5(0, 255, 255),
			new Color5(255, 255, 255)
		};
	}

	[SpecialName]
	public override Color5[] GetColors()
	{
		return colors;
	}

	[SpecialName]
	public override void SetColors(Color5[] value)
	{
		colors = value;
	}

	public override int GetColorCount()
	{
		return colorCount;
	}

	public override object GetData()
	{
		ColorTableBase copy = new ColorPalette7();
		CopyColorsTo(copy);
		return copy;
	}
}
