/*
 * Holds a destination rectangle with its resolutions in dpi, and derives edges, inch sizes and
 * unit sizes from them. Instances come only from the static factories, which take either a size or
 * two corners. A zero resolution on either axis makes the constructor use 96 dpi on both axes and
 * mark them as default.
 */
using System;
using System.Drawing;

internal sealed class ImageBounds {

	/// <summary>
	/// Gets left position of destination rectangle
	/// </summary>
	Int32 left;
	/// <summary>
	/// Gets top position of destination rectangle
	/// </summary>
	Int32 top;
	/// <summary>
	/// Gets width of destination rectangle in pixels
	/// </summary>
	Int32 width;
	/// <summary>
	/// Gets height of destination rectangle in pixels
	/// </summary>
	Int32 height;
	/// <summary>
	/// Gets destination horizontal resolution in dpi
	/// </summary>
	Double horizontalResolution;
	/// <summary>
	/// Gets destination vertical resolution in dpi
	/// </summary>
	Double verticalResolution;
	/// <summary>
	/// Gets a value indicating whether destination resolutions are default 
	/// </summary>
	Boolean isDefaultResolution;

	private ImageBounds(Int32 left, Int32 top, Int32 width, Int32 height, Double horizontalResolution, Double verticalResolution) {
	this.left = left;
	this.top = top;
	this.width = width;
	this.height = height;
	this.horizontalResolution = horizontalResolution;
	this.verticalResolution = verticalResolution;

	// E.g. 300 and 0 dpi become 96 and 96 with isDefaultResolution set, so the getters never
	// return a zero resolution.
	if (horizontalResolution == 0d || verticalResolution == 0d) {
		this.isDefaultResolution = true;
		this.horizontalResolution = 96d;
		this.verticalResolution = 96d;
	}
	}

	public static ImageBounds Empty() {
	return new ImageBounds(0, 0, 0, 0, 0d, 0d);
	}

	public static ImageBounds Create(Int32 width, Int32 height, Double horizontalResolution, Double verticalResolution) {
	return new ImageBounds(0, 0, width, height, horizontalResolution, verticalResolution);
	}

	public static ImageBounds CreateFromCorners(Int32 left, Int32 top, Int32 right, Int32 bottom, Double horizontalResolution, Double verticalResolution) {
	// Right and bottom are exclusive: corners (10, 20) and (110, 70) give a 100 by 50 rectangle,
	// and GetRight and GetBottom return 110 and 70 again.
	Int32 width = right - left;
	Int32 height = bottom - top;
	return new ImageBounds(left, top, width, height, horizontalResolution, verticalResolution);
	}

	public static ImageBounds CreateFromCornersDpi(Int32 left, Int32 top, Int32 right, Int32 bottom, Int32 physicalWidth, Int32 physicalHeight) {
	Int32 width = right - left;
	Int32 height = bottom - top;
	// Resolution is the pixel size divided by Jr.m of the physical size. A physical size of 0
	// yields 0, which the constructor turns into the 96 dpi default.
	Double horizontalResolution = physicalWidth != 0 ? width / Jr.m(physicalWidth) : 0d;
	Double verticalResolution = physicalHeight != 0 ? height / Jr.m(physicalHeight) : 0d;
	return new ImageBounds(left, top, width, height, horizontalResolution, verticalResolution);
	}

	public Int32 GetLeft() {
	return left;
	}

	public Int32 GetTop() {
	return top;
	}

	public Int32 GetRight() {
	return this.GetLeft() + this.GetWidth();
	}

	public Int32 GetBottom() {
	return this.GetTop() + this.GetHeight();
	}

	public Int32 GetWidth() {
	return width;
	}

	public Int32 GetHeight() {
	return height;
	}

	public Double GetHorizontalResolution() {
	return horizontalResolution;
	}

	public Double GetVerticalResolution() {
	return verticalResolution;
	}

	public Boolean IsDefaultResolution() {
	return isDefaultResolution;
	}

	public Double GetWidthInches() {
	return Jr.iyv(width, horizontalResolution);
	}

	public Double GetHeightInches() {
	return Jr.iyv(height, verticalResolution);
	}

	/// <summary>
	/// Passes the size in inches, not in pixels, to Jr.ize.
	/// </summary>
	public Int32 GetWidthPixelsRounded() {
	return Jr.ize(this.GetWidthInches());
	}

	public Int32 GetHeightPixelsRounded() {
	return Jr.ize(this.GetHeightInches());
	}

	public Int32 GetWidthInUnits() {
	return Jr.c((double)GetWidth(), GetHorizontalResolution());
	}

	public Int32 GetHeightInUnits() {
	return Jr.c((double)GetHeight(), GetVerticalResolution());
	}

	/// <summary>
	/// The Size keeps only width and height and drops the position.
	/// </summary>
	public Size ToSize() {
	return new Size(width, height);
	}
}
