using System.Drawing;

/// <summary>
/// <p>Represents a size layout value usually obtained as a result of layout calculations.
/// The value holds the left and top offsets and the content size in pixels. It also 
/// holds values for horizontal and vertical dpi.</p>
/// <p>The value is immutable</p>
/// </summary>
internal sealed class RasterMetrics
{
	private readonly int _marginLeft;
	private readonly int _marginTop;
	private readonly int _width;
	private readonly int _height;
	private double _xdpi;
	private double _ydpi;
	private bool _defaultDpi;


	private RasterMetrics(int marginLeft, int marginTop, int width, int height, double xdpi, double ydpi)
	{
		_marginLeft = marginLeft;
		_marginTop = marginTop;
		_width = width;
		_height = height;
		_xdpi = xdpi;
		_ydpi = ydpi;

		// If either dpi is zero, both axes fall back to 96, even a nonzero one. For example (300,
		// 0) becomes (96, 96) with the default flag set.
		if (xdpi == 0 || ydpi == 0)
		{
			_defaultDpi = true;
			_xdpi = _ydpi = 96;
		}
	}

	/// <summary>
	/// Creates layout size value with empty size and default dpi
	/// </summary>
	/// <returns>Empty size value</returns>
	public static RasterMetrics Empty()
	{
		// The zero dpi sends this through the 96 dpi fallback, so IsDefaultDpi is true for an
		// empty value.
		return new RasterMetrics(0, 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// Creates layout size value with specified size, dpi
	/// </summary>
	/// <param name="width">The content width in px</param>
	/// <param name="height">The content height in px</param>
	/// <param name="xdpi">The horizontal dpi</param>
	/// <param name="ydpi">The vertical dpi</param>
	/// <returns>Layout size value</returns>
	public static RasterMetrics CreateWithDpi(int width, int height, double xdpi, double ydpi)
	{
		return new RasterMetrics(0, 0, width, height, xdpi, ydpi);
	}

	/// <summary>
	/// Creates layout size value with specified size and the same dpi for both axes
	/// </summary>
	/// <param name="width">The content width in px</param>
	/// <param name="height">The content height in px</param>
	/// <param name="dpi">The dpi for both axes</param>
	/// <returns>Layout size value</returns>
	public static RasterMetrics CreateUniform(int width, int height, double dpi)
	{
		return new RasterMetrics(0, 0, width, height, dpi, dpi);
	}

	/// <summary>
	/// Creates layout size value with specified size, dpi and margin
	/// </summary>
	/// <param name="left">The top left corner x offset</param>
	/// <param name="top">The top left corner y offset</param>
	/// <param name="right">The bottom right corner x offset</param>
	/// <param name="bottom">The bottom right corner y offset</param>
	/// <param name="xdpi">The dpi for x resolution in px (usually equal to 96)</param>
	/// <param name="ydpi">The dpi for y resolution in px (usually equal to 96)</param>
	/// <returns>Layout size value</returns>
	public static RasterMetrics FromBounds(int left, int top, int right, int bottom, double xdpi, double ydpi)
	{
		// A right bound smaller than left gives a negative width, which is stored without a check.
		int width = right - left;
		int height = bottom - top;

		return new RasterMetrics(left, top, width, height, xdpi, ydpi);
	}

	/// <summary>
	/// Creates layout size value with specified size and margin, deriving the dpi from the given extents
	/// </summary>
	/// <param name="left">The top left corner x offset</param>
	/// <param name="top">The top left corner y offset</param>
	/// <param name="right">The bottom right corner x offset</param>
	/// <param name="bottom">The bottom right corner y offset</param>
	/// <param name="xdpi">The horizontal extent in EMU used to derive the horizontal dpi</param>
	/// <param name="ydpi">The vertical extent in EMU used to derive the vertical dpi</param>
	/// <returns>Layout size value</returns>
	public static RasterMetrics FromBoundsWithDpi(int left, int top, int right, int bottom, int xdpi, int ydpi)
	{
		int width = right - left;
		int height = bottom - top;

		// The dpi is the pixel width divided by the extent in inches. With 914400 EMU per inch,
		// 192 px spanning 1828800 EMU (2 in) gives 96 dpi. A zero extent passes 0, which the
		// constructor turns into 96.
		double xdpiR = xdpi == 0 ? 0 : width / UnitConverter5.EmuToInches(xdpi);
		double ydpiR = ydpi == 0 ? 0 : height / UnitConverter5.EmuToInches(ydpi);

		return new RasterMetrics(left, top, width, height, xdpiR, ydpiR);
	}

	/// <summary>
	/// Gets the left margin that was used to perform the layout
	/// </summary>
	/// <returns>The left margin in px</returns>
	public int GetLeft()
	{
		return _marginLeft;
	}

	/// <summary>
	/// Gets the top margin that was used to perform the layout
	/// </summary>
	/// <returns>The top margin in px</returns>
	public int GetTop()
	{
		return _marginTop;
	}

	/// <summary>
	/// Gets the width of the layout size in px
	/// </summary>
	/// <returns>The width of the size</returns>
	public int GetWidth()
	{
		return _width;
	}

	/// <summary>
	/// Gets the height of the layout size in px
	/// </summary>
	/// <returns>The height of the size</returns>
	public int GetHeight()
	{
		return _height;
	}

	/// <summary>
	/// Gets the resolution of X axis dpi of the size in px (usually equal to 96)
	/// </summary>
	/// <returns>The horizontal dpi</returns>
	public double GetDpiX()
	{
		return _xdpi;
	}

	/// <summary>
	/// Gets the resolution of Y axis dpi of the size in px (usually equal to 96)
	/// </summary>
	/// <returns>The vertical dpi</returns>
	public double GetDpiY()
	{
		return _ydpi;
	}

	/// <summary>
	/// Gets a value indicating whether the DPI values were defaulted to 96 because a zero dpi was passed
	/// </summary>
	/// <returns>True if dpi values were defaulted, otherwise false</returns>
	public bool IsDefaultDpi()
	{
		return _defaultDpi;
	}

	/// <summary>
	/// Gets the right bound of the layout size in px
	/// </summary>
	/// <returns>The size right bound</returns>
	public int GetRight()
	{
		// Left plus width, so a value built by FromBounds returns the original right bound.
		return GetLeft() + GetWidth();
	}

	/// <summary>
	/// Gets the bottom bound of the layout size in px
	/// </summary>
	/// <returns>The size bottom bound</returns>
	public int GetBottom()
	{
		return GetTop() + GetHeight();
	}

	/// <summary>
	/// Gets the width of the layout size converted to points using the horizontal dpi
	/// </summary>
	/// <returns>The width of the size in points</returns>
	public double GetWidthInches()
	{
		// The stored dpi is never zero, because the constructor replaces zero with 96.
		return UnitConverter5.PixelsToPoints(_width, _xdpi);
	}

	/// <summary>
	/// Gets the height of the layout size converted to points using the vertical dpi
	/// </summary>
	/// <returns>The height of the size in points</returns>
	public double GetHeightInches()
	{
		return UnitConverter5.PixelsToPoints(_height, _ydpi);
	}

	/// <summary>
	/// Gets the width and height of the layout size in px
	/// </summary>
	/// <returns>The size of the layout</returns>
	public Size GetSize()
	{
		return new Size(_width, _height);
	}

	/// <summary>
	/// Gets the width in points converted to EMU
	/// </summary>
	/// <returns>The width of the size in EMU</returns>
	public int GetRoundedWidthInches()
	{
		// Goes through points first, so the EMU result depends on the dpi as well as the pixel
		// width.
		return UnitConverter5.PointsToEmu(GetWidthInches());
	}

	/// <summary>
	/// Gets the height in points converted to EMU
	/// </summary>
	/// <returns>The height of the size in EMU</returns>
	public int GetRoundedHeightInches()
	{
		return UnitConverter5.PointsToEmu(GetHeightInches());
	}

	/// <summary>
	/// Gets the width of the layout size scaled by the horizontal dpi
	/// </summary>
	/// <returns>The scaled width</returns>
	public int GetScaledWidth()
	{
		// Uses the stored horizontal dpi, which is 96 whenever the dpi was defaulted.
		return UnitConverter5.ScaleToPixels(GetWidth(), GetDpiX());
	}

	/// <summary>
	/// Gets the height of the layout size scaled by the vertical dpi
	/// </summary>
	/// <returns>The scaled height</returns>
	public int GetScaledHeight()
	{
		return UnitConverter5.ScaleToPixels(GetHeight(), GetDpiY());
	}
}
