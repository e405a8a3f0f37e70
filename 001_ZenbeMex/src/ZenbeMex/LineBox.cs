/*
 * Mutable record of numeric, text and flag settings plus a link to a parent LineBox, read and
 * written through paired Get/Set methods with no checks or side effects. Depth, offset, index,
 * enabled and locked come from the constructor. Offset and enabled have private setters, so
 * outside code cannot change them after construction.
 */
namespace ZenbeMex;

internal sealed class LineBox
{
	private int depth;

	private int offset;

	private int index;

	private bool enabled;

	private int rank;

	private string label;

	private string tag;

	private bool hidden;

	private bool locked;

	private bool readOnly;

	private bool visible;

	/// <summary>
	/// The parent is a plain reference set through SetParent and may stay null.
	/// </summary>
	private LineBox parent;

	/// <summary>
	/// Step starts at 1 and limit at -1 rather than zero, and callers that never set them read
	/// these values.
	/// </summary>
	private int step = 1;

	private int limit = -1;

	/// <summary>
	/// Minimum and maximum start as NaN. NaN compares unequal to everything, itself included, so
	/// test for an unset bound with double.IsNaN, not ==.
	/// </summary>
	private double minimum = double.NaN;

	private double maximum = double.NaN;

	internal LineBox(int depth, int offset, int index, bool enabled, bool locked)
	{
		SetDepth(depth);
		SetOffset(offset);
		SetIndex(index);
		SetEnabled(enabled);
		SetLocked(locked);
	}

	internal int GetDepth()
	{
		return depth;
	}

	internal void SetDepth(int value)
	{
		depth = value;
	}

	internal int GetOffset()
	{
		return offset;
	}

	private void SetOffset(int value)
	{
		offset = value;
	}

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal bool IsEnabled()
	{
		return enabled;
	}

	private void SetEnabled(bool value)
	{
		enabled = value;
	}

	internal int GetLimit()
	{
		return limit;
	}

	internal void SetLimit(int value)
	{
		limit = value;
	}

	internal int GetStep()
	{
		return step;
	}

	internal void SetStep(int value)
	{
		step = value;
	}

	internal int GetRank()
	{
		return rank;
	}

	internal void SetRank(int value)
	{
		rank = value;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal string GetTag()
	{
		return tag;
	}

	internal void SetTag(string value)
	{
		tag = value;
	}

	internal bool IsHidden()
	{
		return hidden;
	}

	internal void SetHidden(bool value)
	{
		hidden = value;
	}

	internal double GetMinimum()
	{
		return minimum;
	}

	internal void SetMinimum(double value)
	{
		minimum = value;
	}

	internal double GetMaximum()
	{
		return maximum;
	}

	internal void SetMaximum(double value)
	{
		maximum = value;
	}

	internal bool IsLocked()
	{
		return locked;
	}

	internal void SetLocked(bool value)
	{
		locked = value;
	}

	internal bool IsReadOnly()
	{
		return readOnly;
	}

	internal void SetReadOnly(bool value)
	{
		readOnly = value;
	}

	internal bool IsVisible()
	{
		return visible;
	}

	internal void SetVisible(bool value)
	{
		visible = value;
	}

	internal LineBox GetParent()
	{
		return parent;
	}

	internal void SetParent(LineBox value)
	{
		parent = value;
	}
}
