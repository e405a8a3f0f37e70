using System;
using SelneNo;
using SelneNo.CoreExceptions;
using Newtonsoft.Json;

/// <summary>
/// Rectangle with information about transform applied
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class RotateFlipTransform : IImageTransform
{
	/// <summary>
	/// Constructs rectangle with old rectangle and transform info to be applied 
	/// </summary>
	/// <param name="centerX">X of the image center</param>
	/// <param name="centerY">Y of the image center</param>
	public RotateFlipTransform(int centerX, int centerY)
	{
		// The image is taken to span 0..2*centerX by 0..2*centerY, and Crop builds its bounds from
		// that.
		this.centerX = centerX;
		this.centerY = centerY;
	}

	/// <summary>
	/// Get final rectangle to draw as result of passed transform sequences
	/// </summary>
	/// <returns>The final rectangle.</returns>
	public Rectangle GetFinalRectangle()
	{
		return this.finalRectangle;
	}

	public Rectangle GetStartRectangle()
	{
		return this.startRectangle;
	}

	public void SetStartRectangle(Rectangle rectangle)
	{
		this.startRectangle = rectangle;
	}

	/// <summary>
	/// Feed rectangle to apply transform changes
	/// </summary>
	/// <param name="type">Transform type</param>
	public void Rotate(RotateFlipType type)
	{
		// Every transform reads the start rectangle, not the last result, so calls do not chain
		// and each one replaces the final rectangle. Cases are grouped by equal outcome, for
		// example Rotate180FlipNone with RotateNoneFlipXY. Any other value, RotateNoneFlipNone
		// included, throws.
		switch (type)
		{
		case RotateFlipType.Rotate180FlipNone:
		case RotateFlipType.RotateNoneFlipXY:
			this.ApplyFlipXY(this.startRectangle);
			break;
		case RotateFlipType.Rotate90FlipNone:
		case RotateFlipType.Rotate270FlipXY:
			this.ApplyRotate90(this.startRectangle);
			break;
		case RotateFlipType.Rotate180FlipX:
		case RotateFlipType.RotateNoneFlipY:
			this.ApplyFlipY(this.startRectangle);
			break;
		case RotateFlipType.RotateNoneFlipX:
		case RotateFlipType.Rotate180FlipY:
			this.ApplyFlipX(this.startRectangle);
			break;
		case RotateFlipType.Rotate270FlipX:
		case RotateFlipType.Rotate90FlipY:
			this.ApplyRotate270FlipX(this.startRectangle);
			break;
		case RotateFlipType.Rotate270FlipNone:
		case RotateFlipType.Rotate90FlipXY:
			this.ApplyRotate270(this.startRectangle);
			break;
		case RotateFlipType.Rotate90FlipX:
		case RotateFlipType.Rotate270FlipY:
			this.ApplyRotate90FlipX(this.startRectangle);
			break;
		default:
			throw new ImageException(StringDecoder.DecodeString(312894723));
		}
	}

	/// <summary>
	/// Feed rectangle to apply resizing
	/// </summary>
	/// <param name="width">Width to resize</param>
	/// <param name="height">Height to resize</param>
	/// <param name="type">Resize type</param>
	public void Resize(int width, int height, ResizeType type)
	{
		int startHeight = this.GetStartRectangle().Height;
		Rectangle rectangle = this.GetStartRectangle();
		int startWidth = rectangle.Width;
		// Scale is old size over new size, so 200 wide resized to 100 gives 2.0. A zero target
		// gives an infinite or NaN scale, which ApplyResize rejects.
		double xScale = (double)startWidth / (double)width;
		double yScale = (double)startHeight / (double)height;
		this.ApplyResize(width, height, xScale, yScale);
	}

	/// <summary>
	/// Feed rectangle to apply resizing
	/// </summary>
	/// <param name="xScale">Width ratio</param>
	/// <param name="yScale">Height ratio</param>
	/// <param name="type">Resize type</param>
	public void Resize(double xScale, double yScale, ResizeType type)
	{
		// Math.Round rounds halves to even, so 201 / 2.0 = 100.5 gives 100.
		int newWidth = (int)Math.Round((double)this.GetStartRectangle().Width / xScale);
		int newHeight = (int)Math.Round((double)this.GetStartRectangle().Height / yScale);
		this.ApplyResize(newWidth, newHeight, xScale, yScale);
	}

	/// <summary>
	/// Apply cropping to fit region bounds
	/// </summary>
	/// <param name="region">Crop region</param>
	public void Crop(Rectangle region)
	{
		// The result depends only on the region and the image bounds, never on the start
		// rectangle.
		Rectangle rect = new Rectangle(0, 0, Math.Abs(this.centerX * 2), Math.Abs(this.centerY * 2));
		this.finalRectangle = Rectangle.Intersect(rect, region);
	}

	/// <summary>
	/// Applies resizing to start rectangle
	/// </summary>
	/// <param name="newWidth">New width</param>
	/// <param name="newHeight">New height</param>
	/// <param name="xScale">Width ratio</param>
	/// <param name="yScale">Height ratio</param>
	private void ApplyResize(int newWidth, int newHeight, double xScale, double yScale)
	{
		if (double.IsInfinity(xScale) || double.IsNaN(xScale))
		{
			throw new ArithmeticException(StringDecoder.DecodeString(312822634));
		}
		if (double.IsInfinity(yScale) || double.IsNaN(yScale))
		{
			throw new ArithmeticException(StringDecoder.DecodeString(312822537));
		}
		Rectangle rectangle = this.GetStartRectangle();
		int left = rectangle.Left;
		rectangle = this.GetStartRectangle();
		// Only the position is scaled, so Left 50 with xScale 2.0 becomes 25. The size is the new
		// width and height exactly as given.
		int x = (int)Math.Round((double)left / xScale);
		int y = (int)Math.Round((double)rectangle.Top / yScale);
		this.finalRectangle = new Rectangle(x, y, newWidth, newHeight);
	}

	/// <summary>
	/// Apply rotate90 with flipX to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyRotate90FlipX(Rectangle rect)
	{
		// The X term reduces to centerX + Top - centerY. Width and height swap.
		this.finalRectangle = new Rectangle(this.centerX + (this.centerX - (this.centerX - (rect.Top - this.centerY))), this.centerY + (rect.Left - this.centerX), rect.Height, rect.Width);
	}

	/// <summary>
	/// Apply rotate90 to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyRotate90(Rectangle rect)
	{
		// Width and height swap. With centre (100, 100) and rect (10, 20, 30, 40), Bottom is 60,
		// so the result is (140, 10, 40, 30).
		this.finalRectangle = new Rectangle(this.centerX - (rect.Bottom - this.centerY), this.centerY + (rect.Left - this.centerX), rect.Height, rect.Width);
	}

	/// <summary>
	/// Apply rotate270 with flipX to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyRotate270FlipX(Rectangle rect)
	{
		// The Y term reduces to centerY - (Right - centerX).
		this.finalRectangle = new Rectangle(this.centerX - (rect.Bottom - this.centerY), this.centerY + (this.centerY - this.centerY - (rect.Right - this.centerX)), rect.Height, rect.Width);
	}

	/// <summary>
	/// Apply rotate270 to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyRotate270(Rectangle rect)
	{
		this.finalRectangle = new Rectangle(this.centerX + (this.centerX - (this.centerX - (rect.Top - this.centerY))), this.centerY + (this.centerY - this.centerY - (rect.Right - this.centerX)), rect.Height, rect.Width);
	}

	/// <summary>
	/// Apply flipX to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyFlipX(Rectangle rect)
	{
		// Mirrors across the vertical centre line. With centerX 100 and Right 150 the new Left is
		// 50; Top and size are kept.
		this.finalRectangle = new Rectangle(this.centerX + (this.centerX - rect.Right), rect.Top, rect.Width, rect.Height);
	}

	/// <summary>
	/// Apply flipY to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyFlipY(Rectangle rect)
	{
		this.finalRectangle = new Rectangle(rect.Left, this.centerY + (this.centerY - rect.Bottom), rect.Width, rect.Height);
	}

	/// <summary>
	/// Apply flipXY to rectangle
	/// </summary>
	/// <param name="rect">Start rectangle</param>
	private void ApplyFlipXY(Rectangle rect)
	{
		this.finalRectangle = new Rectangle(this.centerX + (this.centerX - rect.Right), this.centerY + (this.centerY - rect.Bottom), rect.Width, rect.Height);
	}

	/// <summary>
	/// Serialization is opt-in, so only fields marked JsonProperty are written; all four state
	/// fields carry it so the transform round-trips.
	/// </summary>
	[JsonProperty]
	private int centerX;

	[JsonProperty]
	private int centerY;

	[JsonProperty]
	private Rectangle startRectangle;

	[JsonProperty]
	private Rectangle finalRectangle;
}
