/*
 * Pixel rectangle with horizontal and vertical DPI, whose size is converted into further units
 * through UnitConverter2 at the stored DPI. Position and size are fixed at construction through
 * the static factories.
 */
using System.Drawing;

internal sealed class ScaledRectangle
{
	private readonly int x;

	private readonly int y;

	private readonly int width;

	private readonly int height;

	private double dpiX;

	private double dpiY;

	private bool defaultDpi;

	private ScaledRectangle(int x, int y, int width, int height, double dpix, double dpiy)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		dpiX = dpix;
		dpiY = dpiy;
		// If either DPI is 0, both become 96 and IsDefaultDpi reports true; for example, 300 and 0
		// give 96 by 96.
		if (dpix == 0.0 || dpiy == 0.0)
		{
			defaultDpi = true;
			dpiX = 96.0;
			dpiY = 96.0;
		}
	}

	public static ScaledRectangle Empty()
	{
		return new ScaledRectangle(0, 0, 0, 0, 0.0, 0.0);
	}

	public static ScaledRectangle FromSizeAndDpi(int width, int height, double dpix, double dpiy)
	{
		return new ScaledRectangle(0, 0, width, height, dpix, dpiy);
	}

	public static ScaledRectangle FromRect(int left, int top, int right, int bottom, double dpix, double dpiy)
	{
		// Width and height are right minus left and bottom minus top, so GetRight and GetBottom
		// return the given right and bottom.
		int width = right - left;
		int height = bottom - top;
		return new ScaledRectangle(left, top, width, height, dpix, dpiy);
	}

	public static ScaledRectangle FromRectWithScale(int left, int top, int right, int bottom, int hres, int vres)
	{
		int width = right - left;
		int height = bottom - top;
		// DPI is the pixel width or height divided by UnitConverter2.EmuToInches of the resolution
		// value. A resolution of 0 gives a DPI of 0, which the constructor turns into 96.
		double dpix = hres != 0 ? width / UnitConverter2.EmuToInches(hres) : 0.0;
		double dpiy = vres != 0 ? height / UnitConverter2.EmuToInches(vres) : 0.0;
		return new ScaledRectangle(left, top, width, height, dpix, dpiy);
	}

	public int GetX()
	{
		return x;
	}

	public int GetY()
	{
		return y;
	}

	public int GetRight()
	{
		return GetX() + GetWidth();
	}

	public int GetBottom()
	{
		return GetY() + GetHeight();
	}

	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

	public double GetDpiX()
	{
		return dpiX;
	}

	public double GetDpiY()
	{
		return dpiY;
	}

	public double GetScaledWidth()
	{
		return UnitConverter2.ToPointsAt(width, dpiX);
	}

	public double GetScaledHeight()
	{
		return UnitConverter2.ToPointsAt(height, dpiY);
	}

	public bool IsDefaultDpi()
	{
		return defaultDpi;
	}

	public int GetRoundedScaledWidth()
	{
		return UnitConverter2.PointsToEmu(GetScaledWidth());
	}

	public int GetRoundedScaledHeight()
	{
		return UnitConverter2.PointsToEmu(GetScaledHeight());
	}

	public int GetDpiAdjustedWidth()
	{
		return UnitConverter2.ToTwipsAt(GetWidth(), GetDpiX());
	}

	public int GetDpiAdjustedHeight()
	{
		return UnitConverter2.ToTwipsAt(GetHeight(), GetDpiY());
	}

	public Size ToSize()
	{
		return new Size(width, height);
	}
}
