/*
 * Crop ignores the bounds and returns a new cross-hatch brush built from the stored background
 * color and black.
 */
using SelneNo;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;

internal sealed class HatchBrushFactory : IImageCropper
{
	private readonly ArgbColor m_bgColor;

	public HatchBrushFactory(ArgbColor bgColor)
	{
		m_bgColor = bgColor;
	}

	public BrushBase Crop(RectangleF bounds)
	{
		return new HatchBrush2(HatchStyle.Cross, m_bgColor, ArgbColor.Black);
	}
}
