using System;
using SelneNo;

/// <summary>
/// Represents a WMF image file header
/// </summary>
internal sealed class ImageHeader3
{
	#region Fields

	/// <summary>
	/// All fields start at zero, so until Inch is set the unit conversions pass values through
	/// unscaled.
	/// </summary>
	private int checksum = 0;
	private int handle = 0;
	private int inch = 0;
	private int reserved = 0;
	private Rectangle frame = Rectangle.Empty;
	private Size canvasSize = Size.Empty;
	/// <summary>
	/// Pixels per inch: pixels = units * resolution / Inch.
	/// </summary>
	private int resolution;
	private bool enabled;

	#endregion

	#region Properties

	/// <summary>
	/// Checksum
	/// </summary>
	public int Checksum
	{
		get { return checksum; }
		set { checksum = value; }
	}

	/// <summary>
	/// Handle
	/// </summary>
	public int Handle
	{
		get { return handle; }
		set { handle = value; }
	}

	/// <summary>
	/// Units per inch
	/// <para />
	/// ( 1/inch )
	/// </summary>
	public int Inch
	{
		get { return inch; }
		set { inch = value; }
	}

	/// <summary>
	/// Reserved
	/// </summary>
	public int Reserved
	{
		get { return reserved; }
		set { reserved = value; }
	}

	/// <summary>
	/// Picture Frame ( Left, Top, Right, Bottom )
	/// <para />
	/// (Units: 1/inch)
	/// </summary>
	public Rectangle Frame
	{
		get { return frame; }
		set { frame = value; }
	}

	/// <summary>
	/// Frame in pixels
	/// </summary>
	public RectangleF BoundInPixelsF => ToFloatUnits(Frame);

	/// <summary>
	/// Frame in pixels
	/// </summary>
	public Rectangle BoundInPixels => ToPixels(Frame);

	/// <summary>
	/// Gets or sets size of canvas in logical units
	/// </summary>
	public Size CanvasSize
	{
		get { return canvasSize; }
		set { canvasSize = value; }
	}

	/// <summary>
	/// Canvas size in pixels
	/// </summary>
	public Size CanvasSizeInPixels
	{
		get
		{
			Size sizeInInches = CanvasSize;
			// Each dimension is rounded on its own.
			return new Size(ToPixels(sizeInInches.Width), ToPixels(sizeInInches.Height));
		}
	}

	internal int GetResolution()
	{
		return resolution;
	}

	internal void SetResolution(int a)
	{
		resolution = a;
	}

	internal bool IsEnabled()
	{
		return enabled;
	}

	internal void SetEnabled(bool a)
	{
		enabled = a;
	}

	#endregion

	#region Methods
	/// <summary>
	/// Computes the checksum
	/// </summary>
	/// <returns>Checksum</returns>
	public long ComputeChecksum()
	{
		// Frame coordinates and both 16-bit halves of Reserved enter masked to 16 bits, while
		// Handle and Inch enter whole. Example: Reserved 0x00010002 contributes 0x0002 ^ 0x0001 =
		// 0x0003.
		return Handle
			^ 0x9ac6L
			^ 0xcdd7L
			^ (0xFFFF & Frame.Left)
			^ (0xFFFF & Frame.Top)
			^ (0xFFFF & Frame.Right)
			^ (0xFFFF & Frame.Bottom)
			^ Inch
			^ (0xFFFF & Reserved)
			^ ((0xFFFF0000 & Reserved) >> 16);
	}

	/// <summary>
	/// Validates the checksum
	/// </summary>
	/// <returns>
	/// True: Checksum is valid
	/// <para />
	/// False: Checksum is invalid
	/// </returns>
	public bool VerifyChecksum()
	{
		return ComputeChecksum() == Checksum;
	}

	/// <summary>
	/// Converts from logical units to pixels
	/// </summary>
	/// <param name="a">Value in logical units</param>
	/// <returns>Value in pixels</returns>
	public int ToPixels(int a)
	{
		// Math.Round rounds halves to even here, so 2.5 gives 2 and 3.5 gives 4.
		return (int)System.Math.Round(ToFloatUnits(a));
	}

	/// <summary>
	/// Converts from logical units to pixels without rounding
	/// </summary>
	/// <param name="a">Value in logical units</param>
	/// <returns>Value in pixels</returns>
	public float ToFloatUnits(int a)
	{
		// An Inch of zero disables scaling rather than dividing by zero. Example: Inch 1440,
		// resolution 96, a 720 gives 48 pixels.
		if (Inch == 0)
			return a;

		return (float)a * GetResolution() / ((float)Inch);
	}

	/// <summary>
	/// Converts from pixels to logical units
	/// </summary>
	/// <param name="a">Value in pixels</param>
	/// <returns>Value in logical units</returns>
	public int ToUnits(int a)
	{
		if (Inch == 0)
			return (int)System.Math.Round((double)a);

		return (int)Math.Round((double)(a * Inch) / GetResolution());
	}

	/// <summary>
	/// Converts from pixels to logical units.
	/// </summary>
	/// <param name="a">Value in pixels</param>
	/// <returns>Value in logical units</returns>
	public int ToUnits(float a)
	{
		// With Inch zero this overload truncates, so 2.7 gives 2, while the int overload returns
		// its input unchanged.
		if (Inch == 0)
			return (int)a;

		return (int)Math.Round((double)(a * Inch) / GetResolution());
	}

	/// <summary>
	///  Converts a rectangle from pixels to logical units.
	/// </summary>
	/// <param name="a">rectangle in pixels</param>
	/// <returns>rectangle in logical units</returns>
	public Rectangle ToUnits(Rectangle a)
	{
		return new Rectangle(ToUnits(a.Left), ToUnits(a.Top), ToUnits(a.Width), ToUnits(a.Height));
	}

	/// <summary>
	///  Converts a rectangle from pixels to logical units.
	/// </summary>
	/// <param name="a">rectangle with units in pixels.</param>
	/// <returns>Rectangle with logical units.</returns>
	public Rectangle ToUnits(RectangleF a)
	{
		return new Rectangle(ToUnits(a.Left), ToUnits(a.Top), ToUnits(a.Width), ToUnits(a.Height));
	}

	/// <summary>
	///  Converts a rectangle from logical units to pixels without rounding.
	/// </summary>
	public RectangleF ToFloatUnits(Rectangle a)
	{
		// Width and height scale like coordinates because the conversion is a pure ratio with no
		// offset.
		return new RectangleF(ToFloatUnits(a.Left), ToFloatUnits(a.Top), ToFloatUnits(a.Width), ToFloatUnits(a.Height));
	}
	/// <summary>
	/// Converts a rectangle from logical units to pixels
	/// </summary>
	/// <param name="a">rectangle in logical units.</param>
	/// <returns>Rectangle in pixels</returns>
	public Rectangle ToPixels(Rectangle a)
	{
		return new Rectangle(ToPixels(a.Left), ToPixels(a.Top), ToPixels(a.Width), ToPixels(a.Height));
	}

	#endregion Methods
}
