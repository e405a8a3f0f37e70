/*
 * Stores table border settings: eight integer widths and spacings, plus a title, caption,
 * description, a ColumnBalance format and a BorderSet5 created in the constructor. Two resolvers
 * turn an edge name into one stored width or one stored spacing. ValidateBorder asks that
 * BorderSet5 before it checks visibility. Nothing here derives one value from another, so callers
 * must set every value they later read.
 */
using System;
using ZenbeMex;

internal abstract class BorderFormatBase
{
	private readonly BorderSet5 borders;

	private string title;

	private string caption;

	private string description;

	private ColumnBalance format;

	/// <summary>
	/// Each width and spacing starts at int.MinValue (-2147483648), so its getter returns that
	/// value until the matching setter has run. Arithmetic on the unset value, such as subtracting
	/// from it, wraps around.
	/// </summary>
	private int topWidth = -2147483648;

	private int bottomWidth = -2147483648;

	private int leftWidth = -2147483648;

	private int rightWidth = -2147483648;

	private int topSpacing = -2147483648;

	private int bottomSpacing = -2147483648;

	private int leftSpacing = -2147483648;

	private int rightSpacing = -2147483648;

	protected BorderFormatBase()
	{
		borders = new BorderSet5();
	}

	/// <summary>
	/// Returns the width field that the matching case reads. Any other name, including null,
	/// matches no case and falls through to the InvalidOperationException.
	/// </summary>
	internal int ResolveFirstEdge(string edge)
	{
		switch (edge)
		{
		case "BorderBottom":
			return GetLeftWidth();
		case "BorderTop":
			return GetTopWidth();
		case "BorderRight":
			return GetRightWidth();
		case "BorderLeft":
			return GetBottomWidth();
		}
		throw new InvalidOperationException(string.Format("Table {0} is missing", edge));
	}

	/// <summary>
	/// Same lookup as ResolveFirstEdge, but it reads the four spacing fields.
	/// </summary>
	internal int ResolveSecondEdge(string edge)
	{
		switch (edge)
		{
		case "BorderBottom":
			return GetTopSpacing();
		case "BorderTop":
			return GetBottomSpacing();
		case "BorderRight":
			return GetLeftSpacing();
		case "BorderLeft":
			return GetRightSpacing();
		}
		throw new InvalidOperationException(string.Format("Table {0} is missing", edge));
	}

	/// <summary>
	/// The &amp;&amp; short-circuits, so the cast to Border runs only after SetBorder succeeds. A
	/// non-Border value whose index is rejected returns false instead of throwing.
	/// </summary>
	internal virtual bool ValidateBorder(int index, object value)
	{
		return GetBorderValidator().SetBorder(index, value) && BorderSet5.IsBorderVisible((Border)value);
	}

	internal int GetTopWidth()
	{
		return topWidth;
	}

	internal void SetTopWidth(int value)
	{
		topWidth = value;
	}

	internal int GetBottomWidth()
	{
		return bottomWidth;
	}

	internal void SetBottomWidth(int value)
	{
		bottomWidth = value;
	}

	internal int GetLeftWidth()
	{
		return leftWidth;
	}

	internal void SetLeftWidth(int value)
	{
		leftWidth = value;
	}

	internal int GetRightWidth()
	{
		return rightWidth;
	}

	internal void SetRightWidth(int value)
	{
		rightWidth = value;
	}

	internal int GetTopSpacing()
	{
		return topSpacing;
	}

	internal void SetTopSpacing(int value)
	{
		topSpacing = value;
	}

	internal int GetBottomSpacing()
	{
		return bottomSpacing;
	}

	internal void SetBottomSpacing(int value)
	{
		bottomSpacing = value;
	}

	internal int GetLeftSpacing()
	{
		return leftSpacing;
	}

	internal void SetLeftSpacing(int value)
	{
		leftSpacing = value;
	}

	internal int GetRightSpacing()
	{
		return rightSpacing;
	}

	internal void SetRightSpacing(int value)
	{
		rightSpacing = value;
	}

	internal BorderSet5 GetBorderValidator()
	{
		return borders;
	}

	internal ColumnBalance GetFormat()
	{
		return format;
	}

	internal void SetFormat(ColumnBalance value)
	{
		format = value;
	}

	internal string GetDescription()
	{
		return description;
	}

	internal void SetDescription(string value)
	{
		description = value;
	}

	internal string GetCaption()
	{
		return caption;
	}

	internal void SetCaption(string value)
	{
		caption = value;
	}

	internal string GetTitle()
	{
		return title;
	}

	internal void SetTitle(string value)
	{
		title = value;
	}
}
