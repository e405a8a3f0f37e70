/*
 * Keeps the measured layout of a block of text. Its text, line breaks, bounds, size, indent,
 * vertical offset and margin are fixed at construction; only spacing and origin can change later.
 * The width and height getters derive totals from these stored values.
 */
using System;
using SelneNo;

[TagAttribute]
internal sealed class LineLayout
{
	private int[] lineBreaks;

	private Rectangle bounds;

	private string text;

	private double indentWidth;

	private double spacing;

	private SizeF size;

	private double verticalOffset;

	private Point origin;

	private double margin;

	/// <summary>
	/// Origin is not set here and stays at its default until SetOrigin is called.
	/// </summary>
	public LineLayout(string text, int[] lineBreaks, Rectangle bounds, double indentWidth, double spacing, double verticalOffset, SizeF size, double margin)
	{
		SetText(text);
		SetLineBreaks(lineBreaks);
		SetBounds(bounds);
		SetIndentWidth(indentWidth);
		SetSpacing(spacing);
		SetSize(size);
		SetVerticalOffset(verticalOffset);
		SetMargin(margin);
	}

	public int[] GetLineBreaks()
	{
		return lineBreaks;
	}

	private void SetLineBreaks(int[] value)
	{
		lineBreaks = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	private void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public string GetText()
	{
		return text;
	}

	private void SetText(string value)
	{
		text = value;
	}

	public int GetRoundedWidth()
	{
		// Takes the larger of measured width and bounds width, adds the indent only when positive,
		// and rounds. E.g. size 80.4, bounds 75 and indent 3 give 83.
		double width = Math.Max(GetSize().Width, (float)GetBounds().Width);
		double indent = GetIndentWidth() > 0d ? GetIndentWidth() : 0d;
		return (int)Math.Round(width + indent);
	}

	public double GetTotalWidth()
	{
		// Unlike GetRoundedWidth this ignores the bounds and keeps the fraction: 80.4 + 3 gives
		// 83.4.
		return GetSize().Width + (GetIndentWidth() > 0d ? GetIndentWidth() : 0d);
	}

	public double GetIndentWidth()
	{
		return indentWidth;
	}

	private void SetIndentWidth(double value)
	{
		indentWidth = value;
	}

	public double GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(double value)
	{
		spacing = value;
	}

	public double GetTotalHeight()
	{
		// E.g. height 40 and offset 2 give 40 * 0.75 + 2 = 32.
		return GetSize().Height * 0.75 + GetVerticalOffset();
	}

	public SizeF GetSize()
	{
		return size;
	}

	private void SetSize(SizeF value)
	{
		size = value;
	}

	public double GetVerticalOffset()
	{
		return verticalOffset;
	}

	private void SetVerticalOffset(double value)
	{
		verticalOffset = value;
	}

	public Point GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(Point value)
	{
		origin = value;
	}

	public double GetMargin()
	{
		return margin;
	}

	private void SetMargin(double value)
	{
		margin = value;
	}
}
