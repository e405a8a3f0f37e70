/*
 * Describes an image region by origin, width, height and horizontal and vertical DPI, built only
 * through static factories. A zero DPI on either axis makes both fall back to 96 and sets a flag.
 * Derived sizes convert the pixel extent at the stored DPI into points, EMU and twips through
 * UnitConverter2.
 */
using System.Drawing;

internal sealed class ImageMetrics
{
	private ImageMetrics(int left, int top, int width, int height, double widthDpi, double heightDpi)
	{
		this.left = left;
		this.top = top;
		this.width = width;
		this.height = height;
		this.dpiX = widthDpi;
		this.dpiY = heightDpi;
		// Either DPI being zero resets both, so (300, 0) becomes 96 by 96, not 300 by 96.
		bool flag = widthDpi == 0.0 || heightDpi == 0.0;
		if (flag)
		{
			this.usesDefaultDpi = true;
			this.dpiX = 96.0;
			this.dpiY = 96.0;
		}
	}

	public static ImageMetrics Empty()
	{
		return new ImageMetrics(0, 0, 0, 0, 0.0, 0.0);
	}

	public static ImageMetrics Create(int width, int height, double widthDpi, double heightDpi)
	{
		return new ImageMetrics(0, 0, width, height, widthDpi, heightDpi);
	}

	/// <summary>
	/// Takes edges rather than sizes: left 10 and right 110 give a width of 100.
	/// </summary>
	public static ImageMetrics Create(int left, int top, int right, int bottom, double widthDpi, double heightDpi)
	{
		int x = right - left;
		int y = bottom - top;
		return new ImageMetrics(left, top, x, y, widthDpi, heightDpi);
	}

	public static ImageMetrics CreateFromPixels(int left, int top, int right, int bottom, int horzResolution, int vertResolution)
	{
		int x = right - left;
		int y = bottom - top;
		// A zero resolution gives DPI 0, which the constructor turns into the 96 default;
		// otherwise DPI is the pixel extent divided by EmuToInches of the resolution.
		double x2 = (horzResolution != 0) ? ((double)x / UnitConverter2.EmuToInches(horzResolution)) : 0.0;
		double y2 = (vertResolution != 0) ? ((double)y / UnitConverter2.EmuToInches(vertResolution)) : 0.0;
		return new ImageMetrics(left, top, x, y, x2, y2);
	}

	public int OriginX()
	{
		return this.left;
	}

	public int OriginY()
	{
		return this.top;
	}

	/// <summary>
	/// Origin plus size, so it returns the right edge handed to the edge-based factories.
	/// </summary>
	public int Right()
	{
		return this.OriginX() + this.Width();
	}

	public int Bottom()
	{
		return this.OriginY() + this.Height();
	}

	public int Width()
	{
		return this.width;
	}

	public int Height()
	{
		return this.height;
	}

	public double DpiX()
	{
		return this.dpiX;
	}

	public double DpiY()
	{
		return this.dpiY;
	}

	public bool UsesDefaultDpi()
	{
		return this.usesDefaultDpi;
	}

	public double WidthInches()
	{
		return UnitConverter2.PixelsToPointsAtDpi((double)this.width, this.dpiX);
	}

	public double HeightInches()
	{
		return UnitConverter2.PixelsToPointsAtDpi((double)this.height, this.dpiY);
	}

	public int RoundedWidth()
	{
		return UnitConverter2.PointsToEmu(this.WidthInches());
	}

	public int RoundedHeight()
	{
		return UnitConverter2.PointsToEmu(this.HeightInches());
	}

	public int ScaledWidth()
	{
		return UnitConverter2.PixelsToTwipsAtDpi((double)this.width, this.dpiX);
	}

	public int ScaledHeight()
	{
		return UnitConverter2.PixelsToTwipsAtDpi((double)this.height, this.dpiY);
	}

	public Size ToSize()
	{
		return new Size(this.width, this.height);
	}

	private readonly int left;

	private readonly int top;

	private readonly int width;

	private readonly int height;

	private double dpiX;

	private double dpiY;

	private bool usesDefaultDpi;
}
