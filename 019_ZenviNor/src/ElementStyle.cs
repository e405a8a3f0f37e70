/*
 * Stores a styled element's text, count, priority, weight, colour channels, four edge values,
 * size, label, style and flags as plain fields. Each field has a getter and setter that store
 * values as given, with no validation or links between fields. The element reports its kind as a
 * fixed byte code.
 */
using System;

internal sealed class ElementStyle : StyledElement
{
	private string primaryText;

	private string secondaryText;

	private int count;

	private byte priority;

	private byte weight;

	/// <summary>
	/// Red, green, blue and alpha are separate bytes, each limited to 0 to 255. They are never
	/// combined or checked against each other here.
	/// </summary>
	private byte red;

	private byte green;

	private byte blue;

	private byte alpha;

	/// <summary>
	/// Left, right, top and bottom are single bytes, so any margin-like value above 255 cannot be
	/// stored.
	/// </summary>
	private byte left;

	private byte right;

	private byte top;

	private byte bottom;

	/// <summary>
	/// Width and height are floats, unlike the byte-sized edge values, so they can hold fractional
	/// sizes.
	/// </summary>
	private float width;

	private float height;

	/// <summary>
	/// The label is kept apart from the primary and secondary texts and can be null like them.
	/// </summary>
	private string label;

	private byte style;

	private byte flags;

	internal string GetPrimaryText()
	{
		return primaryText;
	}

	internal void SetPrimaryText(string primaryText)
	{
		this.primaryText = primaryText;
	}

	internal string GetSecondaryText()
	{
		return secondaryText;
	}

	internal void SetSecondaryText(string secondaryText)
	{
		this.secondaryText = secondaryText;
	}

	internal int GetCount()
	{
		return count;
	}

	internal void SetCount(int count)
	{
		this.count = count;
	}

	internal byte GetPriority()
	{
		return priority;
	}

	internal void SetPriority(byte priority)
	{
		this.priority = priority;
	}

	internal byte GetWeight()
	{
		return weight;
	}

	internal void SetWeight(byte weight)
	{
		this.weight = weight;
	}

	internal byte GetRed()
	{
		return red;
	}

	internal void SetRed(byte red)
	{
		this.red = red;
	}

	internal byte GetGreen()
	{
		return green;
	}

	internal void SetGreen(byte green)
	{
		this.green = green;
	}

	internal byte GetBlue()
	{
		return blue;
	}

	internal void SetBlue(byte blue)
	{
		this.blue = blue;
	}

	internal byte GetAlpha()
	{
		return alpha;
	}

	internal void SetAlpha(byte alpha)
	{
		this.alpha = alpha;
	}

	internal byte GetLeft()
	{
		return left;
	}

	internal void SetLeft(byte left)
	{
		this.left = left;
	}

	internal byte GetRight()
	{
		return right;
	}

	internal void SetRight(byte right)
	{
		this.right = right;
	}

	internal byte GetTop()
	{
		return top;
	}

	internal void SetTop(byte top)
	{
		this.top = top;
	}

	internal byte GetBottom()
	{
		return bottom;
	}

	internal void SetBottom(byte bottom)
	{
		this.bottom = bottom;
	}

	internal float GetWidth()
	{
		return width;
	}

	internal void SetWidth(float width)
	{
		this.width = width;
	}

	internal float GetHeight()
	{
		return height;
	}

	internal void SetHeight(float height)
	{
		this.height = height;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string label)
	{
		this.label = label;
	}

	internal byte GetStyle()
	{
		return style;
	}

	internal void SetStyle(byte style)
	{
		this.style = style;
	}

	internal byte GetFlags()
	{
		return flags;
	}

	internal void SetFlags(byte flags)
	{
		this.flags = flags;
	}

	/// <summary>
	/// Convert.ToByte on a char gives its character code, so the kind is the byte value of 't',
	/// which is 116.
	/// </summary>
	internal override byte GetKind()
	{
		return Convert.ToByte('t');
	}
}
