/*
 * Holds four display settings; each setter also marks bit 1 (meaning something was set) plus its
 * own bit (mode 2, size 4, theme 8, visible 16) in a mask, and equality compares that mask
 * alongside the values.
 */
using System;

internal sealed class DisplayState : LayoutNode
{
	internal DisplayState(Workbook item, LayoutNode item2, ConfigSource item3) : base(item, item2, item3)
	{
		this.mode = amg.Normal;
		this.size = 0;
		this.theme = default(Placement2);
		this.visible = false;
	}

	/// <summary>
	/// True when any bit of item is marked, so HasFlag5(6) holds after SetSize alone.
	/// </summary>
	internal bool HasFlag5(int item)
	{
		return (this.flags & item) != 0;
	}

	internal void SetFlag(int item)
	{
		this.flags |= item;
	}

	public amg GetMode()
	{
		return this.mode;
	}

	public void SetMode(amg item)
	{
		this.SetFlag(1);
		this.SetFlag(2);
		this.mode = item;
	}

	internal int GetSize()
	{
		return this.size;
	}

	internal void SetSize(int item)
	{
		this.SetFlag(1);
		this.SetFlag(4);
		this.size = item;
	}

	internal Placement2 GetTheme()
	{
		return this.theme;
	}

	internal void SetTheme(Placement2 item)
	{
		this.SetFlag(1);
		this.SetFlag(8);
		this.theme = item;
	}

	public bool GetVisible()
	{
		return this.visible;
	}

	public void SetVisible(bool item)
	{
		this.SetFlag(1);
		this.SetFlag(16);
		this.visible = item;
	}

	public override bool Equals(object obj)
	{
		DisplayState v = obj as DisplayState;
		// States with equal values still differ if different setters were called, because the mask
		// is compared too.
		return v != null && base.Equals(obj) && this.flags == v.flags && this.mode == v.mode && this.theme == v.theme && this.size == v.size && this.visible == v.visible;
	}

	private amg mode;

	private int size;

	private Placement2 theme;

	private bool visible;

	private int flags;
}
