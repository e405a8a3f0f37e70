/// <summary>
/// Supplies x, y and width integers with a colour mode and a raster canvas.
/// </summary>
internal interface ITextStyleProvider {

	int GetX();

	int GetY();

	int GetWidth();

	ColorMode2 GetStyle();

	RasterCanvas GetFont();
}
