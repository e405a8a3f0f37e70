/*
 * Color table that starts with four fixed RGB colors, which SetColors can replace.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PaletteColorTable : ColorTableBase
{
	private Color5[] colors;

	private readonly int colorCount = 2;

	public PaletteColorTable()
	{
		InitializeColors();
	}

	private void InitializeColors()
	{
		colors = new Color5[]
		{
			new Color5(0, 0, 0),
			new Color5(255, 0, 0),
			new Color5(0, 255, 0),
			new Color5(255, 255, 255)
		};
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override Color5[] GetColors()
	{
		return colors;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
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
		// The copy is built with the default colors and is then passed to CopyColorsTo as its
		// target.
		ColorTableBase copy = new PaletteColorTable();
		CopyColorsTo(copy);
		return copy;
	}
}
