/*
 * Holds six layout values for an element: style flags, z-order, a resource container, a bounds
 * rectangle, an index and content info. They are plain fields behind get/set method pairs, and no
 * setter validates its value or has side effects.
 */
using ZenviNor;

internal sealed class ElementLayout : BrushData
{
	private EntityFlags style;

	private int zOrder;

	private ResourceContainer layout;

	private RectangleF bounds;

	private int index;

	private ContentInfo content;

	public EntityFlags GetStyle()
	{
		return style;
	}

	public void SetStyle(EntityFlags value)
	{
		style = value;
	}

	public int GetZOrder()
	{
		return zOrder;
	}

	public void SetZOrder(int value)
	{
		zOrder = value;
	}

	public ResourceContainer GetLayout()
	{
		return layout;
	}

	public void SetLayout(ResourceContainer value)
	{
		layout = value;
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	public void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public ContentInfo GetContent()
	{
		return content;
	}

	public void SetContent(ContentInfo value)
	{
		content = value;
	}
}
