/// <summary>
/// Builds a CellStyle from two colors, a size, a pattern, a style and an inversion flag.
/// </summary>
internal interface IRasterizer
{
	CellStyle Rasterize(Color2 foreground, int width, int height, int pattern, Color2 background, int style, bool inverted);
}
