/// <summary>
/// Holds a labeled rectangle, given by its left, top, right and bottom edges, plus six integer
/// spacing values. The constructor sets the edges and the label through private setters, so they
/// cannot change after construction. Spacing, padding, margin, border, gap and offset each have an
/// internal getter and setter overload pair and start at zero. No checks are made, so right may be
/// less than left, bottom less than top, and the label may be null.
/// </summary>
internal sealed class LayoutBox
{
	private int left;
	private int top;
	private int right;
	private int bottom;
	private string label;
	private int spacing;
	private int padding;
	private int margin;
	private int border;
	private int gap;
	private int offset;

	internal LayoutBox(int left, int top, int right, int bottom, string label)
	{
		this.SetLeft(left);
		this.SetTop(top);
		this.SetRight(right);
		this.SetBottom(bottom);
		this.SetLabel(label);
	}

	internal int Left()
	{
		return this.left;
	}

	private void SetLeft(int value)
	{
		this.left = value;
	}

	internal int Top()
	{
		return this.top;
	}

	private void SetTop(int value)
	{
		this.top = value;
	}

	internal int Right()
	{
		return this.right;
	}

	private void SetRight(int value)
	{
		this.right = value;
	}

	internal int Bottom()
	{
		return this.bottom;
	}

	private void SetBottom(int value)
	{
		this.bottom = value;
	}

	internal string Label()
	{
		return this.label;
	}

	private void SetLabel(string value)
	{
		this.label = value;
	}

	internal int Spacing()
	{
		return this.spacing;
	}

	internal void Spacing(int value)
	{
		this.spacing = value;
	}

	internal int Padding()
	{
		return this.padding;
	}

	internal void Padding(int value)
	{
		this.padding = value;
	}

	internal int Margin()
	{
		return this.margin;
	}

	internal void Margin(int value)
	{
		this.margin = value;
	}

	internal int Border()
	{
		return this.border;
	}

	internal void Border(int value)
	{
		this.border = value;
	}

	internal int Gap()
	{
		return this.gap;
	}

	internal void Gap(int value)
	{
		this.gap = value;
	}

	internal int Offset()
	{
		return this.offset;
	}

	internal void Offset(int value)
	{
		this.offset = value;
	}
}
