/*
 * Pairs a LayoutSlot with a width for binary serialization. Every getter except GetWidth forwards
 * to the slot.
 */
using System.Drawing;

[Configuration(FormatKind.Binary)]
internal sealed class LayoutLine
{
    [Serialized]
    private LayoutSlot slot;

    [Serialized]
    private float width;

    /// <summary>
    /// Leaves slot null, so the forwarding getters throw NullReferenceException until slot is set.
    /// </summary>
    [DefaultConstructor]
    public LayoutLine()
	{
	}

	public LayoutLine(LayoutSlot slot, float width)
	{
		this.slot = slot;
		this.width = width;
	}

	/// <summary>
	/// Builds the slot from the position, bounds and flags; the width is kept outside the slot.
	/// </summary>
	public LayoutLine(float position, float width, RectangleF bounds, byte flags)
	{
		this.slot = new LayoutSlot(position, bounds, flags);
		this.width = width;
	}

	public float GetPosition()
	{
		return this.slot.GetPrimaryPosition();
	}

	public float GetWidth()
	{
		return this.width;
	}

	public RectangleF GetBounds()
	{
		return this.slot.GetBoundsCopy();
	}

	public float GetStart()
	{
		return this.slot.GetStartCoordinate();
	}

	public float GetTrailingEdge()
	{
		return this.slot.GetTrailingEdge();
	}

	public int GetFlags()
	{
		return this.slot.GetFlags();
	}

	public bool IsAlignCenter()
	{
		return this.slot.IsAlignCenter();
	}

	public bool IsAlignStart()
	{
		return this.slot.IsAlignStart();
	}

	public bool HasFlagExtended()
	{
		return this.slot.HasFlagExtended();
	}

	public bool IsAlignEnd()
	{
		return this.slot.IsAlignEnd();
	}

	public bool IsAlignJustify()
	{
		return this.slot.IsAlignJustify();
	}
}
