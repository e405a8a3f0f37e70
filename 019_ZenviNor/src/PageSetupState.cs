/*
 * Holds plain mutable state: an integer value exposed through the ICounter accessors, a width, a
 * height and an owning PolygonFillMode. Every getter returns its field and every setter overwrites
 * it with no checks, so zero or negative sizes and a null owner are kept as given.
 */
using System.Runtime.CompilerServices;

internal class PageSetupState : OrderedItem, ICounter
{
	private int value;

	private int width;

	private int height;

	private PolygonFillMode owner;

	[SpecialName]
	public int GetValue()
	{
		return value;
	}

	[SpecialName]
	public void SetValue(int value)
	{
		this.value = value;
	}

	internal int GetWidth()
	{
		return width;
	}

	internal void SetWidth(int newWidth)
	{
		width = newWidth;
	}

	internal int GetHeight()
	{
		return height;
	}

	internal void SetHeight(int newHeight)
	{
		height = newHeight;
	}

	internal PolygonFillMode GetOwner()
	{
		return owner;
	}

	internal void SetOwner(PolygonFillMode newOwner)
	{
		owner = newOwner;
	}
}
