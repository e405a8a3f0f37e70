using System.Drawing;

internal sealed class CellFormat4
{
	[Tracked]
	private ElementContext owner;

	private bool enabled;

	private BrushSelector fill;

	private Color tint = System.Drawing.Color.Empty;

	internal CellFormat4(ElementContext context)
	{
		this.owner = context;
	}

	/// <summary>
	/// A set tint or an existing fill makes the result depend on the enabled flag. With neither
	/// set, the format is default.
	/// </summary>
	public bool IsDefault()
	{
		if (!ColorHelper.IsEmpty(this.tint))
		{
			return this.enabled;
		}
		if (!this.HasFill())
		{
			return true;
		}
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public Color GetTint()
	{
		return this.tint;
	}

	public void SetTint(Color value)
	{
		this.tint = value;
	}

	/// <summary>
	/// Returns a new empty selector on each call while none is set, without storing it. Use HasFill
	/// to test for a set fill.
	/// </summary>
	public BrushSelector GetFill()
	{
		if (this.fill == null)
		{
			return new BrushSelector();
		}
		return this.fill;
	}

	public void SetFill(BrushSelector value)
	{
		this.fill = value;
	}

	public bool HasFill()
	{
		return this.fill != null;
	}
}
