/// <summary>
/// Pairs a layout entity with its bounding rectangle, both fixed at construction, and a mutable
/// ColorValue2 exposed as the alignment, which starts as ColorValue2.Empty.
/// </summary>
internal sealed class LayoutSlot
{
	private readonly LayoutEntity entity;
	private readonly System.Drawing.RectangleF bounds;
	private ColorValue2 alignment;

	internal LayoutSlot(LayoutEntity entity, System.Drawing.RectangleF bounds)
	{
		this.entity = entity;
		this.bounds = bounds;
		SetAlignment(ColorValue2.Empty);
	}

	internal LayoutEntity GetContentBox()
	{
		return entity;
	}

	internal System.Drawing.RectangleF GetBounds()
	{
		return bounds;
	}

	internal ColorValue2 GetAlignment()
	{
		return alignment;
	}

	internal void SetAlignment(ColorValue2 value)
	{
		alignment = value;
	}
}
