/// <summary>
/// Holds flags, a scale and a level, with three pairs that exclude each other. Setting enabled,
/// locked or hidden true clears visible, selected or fixed, and setting the partner true clears it
/// back. Setting a flag false leaves its partner alone.
/// </summary>
internal sealed class CellStyleData : IFlagSet
{
	private bool enabled;

	private bool visible;

	private bool locked;

	private bool selected;

	private double scale;

	private bool hidden;

	private bool fixedState;

	private bool readOnly;

	private int level;

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
		if (this.enabled)
		{
			this.visible = false;
		}
	}

	public bool IsVisible()
	{
		return this.visible;
	}

	public void SetVisible(bool value)
	{
		this.visible = value;
		if (this.visible)
		{
			this.enabled = false;
		}
	}

	public bool IsLocked()
	{
		return this.locked;
	}

	public void SetLocked(bool value)
	{
		this.locked = value;
		if (this.locked)
		{
			this.selected = false;
		}
	}

	public bool IsSelected()
	{
		return this.selected;
	}

	public void SetSelected(bool value)
	{
		this.selected = value;
		if (!this.selected)
		{
			return;
		}
		this.locked = false;
	}

	/// <summary>
	/// The raw scale shows only when its sign fits the active flag: selected with -2 gives -2,
	/// locked with 3 gives 3, selected with 3 gives 0, and neither flag gives 0.
	/// </summary>
	public double GetScale()
	{
		if (IsSelected() && this.scale < 0.0)
		{
			return this.scale;
		}
		if (IsLocked() && this.scale > 0.0)
		{
			return this.scale;
		}
		return 0.0;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}

	public bool IsHidden()
	{
		return this.hidden;
	}

	public void SetHidden(bool value)
	{
		this.hidden = value;
		if (!this.hidden)
		{
			return;
		}
		this.fixedState = false;
	}

	public bool IsFixed()
	{
		return this.fixedState;
	}

	public void SetFixed(bool value)
	{
		this.fixedState = value;
		if (this.fixedState)
		{
			this.hidden = false;
		}
	}

	public int GetLevel()
	{
		return this.level;
	}

	public void SetLevel(int value)
	{
		this.level = value;
	}

	public bool IsReadOnly()
	{
		return this.readOnly;
	}

	public void SetReadOnly(bool value)
	{
		this.readOnly = value;
	}

	/// <summary>
	/// Enabled and level are not checked, and a nonzero scale counts while locked or selected
	/// whatever its sign.
	/// </summary>
	internal bool IsDefault()
	{
		if (this.visible)
		{
			return false;
		}
		if ((this.locked || this.selected) && this.scale != 0.0)
		{
			return false;
		}
		if (this.hidden || this.fixedState || this.readOnly)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Setters run in this order, so the exclusion rules apply: a source reporting both enabled and
	/// visible leaves only visible set. The filtered GetScale value is copied, not the raw field,
	/// and level is not copied.
	/// </summary>
	internal static void CopyFrom(IFlagSet source, IFlagSet target)
	{
		target.SetEnabled(source.IsEnabled());
		target.SetVisible(source.IsVisible());
		target.SetLocked(source.IsLocked());
		target.SetSelected(source.IsSelected());
		target.SetScale(source.GetScale());
		target.SetHidden(source.IsHidden());
		target.SetFixed(source.IsFixed());
		target.SetReadOnly(source.IsReadOnly());
	}
}
