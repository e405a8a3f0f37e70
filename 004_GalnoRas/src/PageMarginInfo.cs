/*
 * Computes margin values once, in the constructor, from a page's content bounding box and page
 * rectangle, and exposes them and the box through getters and setters.
 */
using System;
using DraneZo;

internal sealed class PageMarginInfo : IPageMetrics
{
	private double left;

	private double top;

	private double right;

	private double bottom;

	private double width;

	private double height;

	private Rectangle box;

	public double Left()
	{
		return left;
	}

	public void SetLeft(double value)
	{
		left = value;
	}

	public double Top()
	{
		return top;
	}

	public void SetTop(double value)
	{
		top = value;
	}

	public double Right()
	{
		return right;
	}

	public void SetRight(double value)
	{
		right = value;
	}

	public double Bottom()
	{
		return bottom;
	}

	public void SetBottom(double value)
	{
		bottom = value;
	}

	public double Width()
	{
		return width;
	}

	public void SetWidth(double value)
	{
		width = value;
	}

	public double Height()
	{
		return height;
	}

	public void SetHeight(double value)
	{
		height = value;
	}

	public Rectangle Box()
	{
		return box;
	}

	public void SetBox(Rectangle value)
	{
		box = value;
	}

	internal PageMarginInfo(Page page)
	{
		Rectangle rectangle = page.CalculateContentBBox();
		// A negative lower-left Y is clamped to 0, and the box stored at the end keeps that
		// clamped value.
		if (rectangle.LLY < 0.0)
		{
			rectangle.LLY = 0.0;
		}
		// Top is the smaller of LLY and 50: LLY 72 gives 50, LLY 30 gives 30, and LLY -5 gives 0.
		SetTop((!(rectangle.LLY < 50.0)) ? 50.0 : rectangle.LLY);
		// Left pairs the page rectangle's Height with URY and Bottom pairs its Width with URX.
		// Width and Height below are set from Height and Width, in that crossed order.
		SetLeft(Math.Abs(page.GetPageRect(true).Height - rectangle.URY));
		SetRight(rectangle.LLX);
		SetBottom(Math.Abs(page.GetPageRect(true).Width - rectangle.URX));
		SetWidth(page.GetPageRect(true).Height);
		SetHeight(page.GetPageRect(true).Width);
		SetBox(rectangle);
	}
}
