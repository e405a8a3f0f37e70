/*
 * Holds a rectangle and a size taken from aghx() and turns them into a render path through
 * BoundsProvider.bqpa. Emptiness depends on the rectangle alone.
 */
using System.Drawing;

internal sealed class RectangleLayout : BoundedItem
{
	public RectangleLayout()
	{
	}

	protected override void InitializeState()
	{
		// The two SetValue overloads differ only by parameter type, so the field each call fills
		// depends on what clyh and clyg return.
		this.SetValue(this.aghx().clyh());
		this.SetValue(this.aghx().clyg());
	}

	public override PathGroup CreateRenderRect()
	{
		return BoundsProvider.bqpa(this.GetBounds(), this.GetSize());
	}

	public RectangleF GetBounds()
	{
		return this.bounds;
	}

	private void SetValue(RectangleF value)
	{
		this.bounds = value;
	}

	public SizeF GetSize()
	{
		return this.size;
	}

	private void SetValue(SizeF value)
	{
		this.size = value;
	}

	public override bool IsEmpty()
	{
		return this.GetBounds().IsEmpty;
	}

	private RectangleF bounds;

	private SizeF size;
}
