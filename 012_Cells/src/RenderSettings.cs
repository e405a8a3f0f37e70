/// <summary>
/// Holds display options. Most booleans live in one int, flags, where an option's own bit holds its
/// value and that bit shifted left 16 records that it was ever set. Getters return a built-in
/// default until the matching setter runs, so an unset option can be told apart from false.
/// </summary>
internal sealed class RenderSettings
{
	private PrimaryAxis primaryAxis;

	private LabelStyle labelStyle;

	internal string Label;

	private MarkerStyle markerStyle;

	private SeriesStyle seriesStyle;

	private ViewState axisScale;

	private int flags;

	private int[] indices = new int[0];

	internal string PrimaryText = StringPool.Lookup(-187721809);

	internal string SecondaryText = StringPool.Lookup(-187721805);

	internal string TertiaryText = StringPool.Lookup(-187721798);

	/// <summary>
	/// Copies only the index array, the primary axis and flags; the array is copied rather than
	/// shared. sheetView is not used, and the styles, label texts and axis scale keep their current
	/// values.
	/// </summary>
	internal void CopyFrom(RenderSettings that, CopyContext sheetView)
	{
		if (that.indices != null)
		{
			indices = new int[that.indices.Length];
			System.Array.Copy(that.indices, indices, indices.Length);
		}
		primaryAxis = that.primaryAxis;
		flags = that.flags;
	}

	public bool IsVisible()
	{
		return GetFlagOr(128, true);
	}

	public void SetVisible(bool value)
	{
		SetFlag(128, value);
	}

	public bool IsLocked()
	{
		return GetFlagOr(4, false);
	}

	public void SetLocked(bool value)
	{
		SetFlag(4, value);
	}

	public bool IsSelected()
	{
		return GetFlagOr(32, true);
	}

	public void SetSelected(bool value)
	{
		SetFlag(32, value);
	}

	public bool IsHighlighted()
	{
		return GetFlagOr(8, true);
	}

	public void SetHighlighted(bool value)
	{
		SetFlag(8, value);
	}

	public bool IsExpanded()
	{
		return GetFlagOr(16, true);
	}

	public void SetExpanded(bool value)
	{
		SetFlag(16, value);
	}

	public int[] GetIndices()
	{
		return indices;
	}

	public void SetIndices(int[] value)
	{
		// Stores the caller's array without copying it and marks option 2 as set.
		indices = value;
		AddFlag(2);
	}

	public DirectionKind GetDirection()
	{
		if (GetFlagOr(1, true))
		{
			return DirectionKind.Forward;
		}
		return DirectionKind.Backward;
	}

	public void SetDirection(DirectionKind value)
	{
		SetFlag(1, value == DirectionKind.Forward);
	}

	internal PrimaryAxis GetPrimaryAxis()
	{
		if (!HasFlag(64))
		{
			return PrimaryAxis.Default;
		}
		return primaryAxis;
	}

	internal void SetPrimaryAxis(PrimaryAxis value)
	{
		AddFlag(64);
		primaryAxis = value;
	}

	public LabelStyle GetLabelStyle()
	{
		return labelStyle;
	}

	public void SetLabelStyle(LabelStyle value)
	{
		labelStyle = value;
	}

	public bool IsPinned()
	{
		return GetFlagOr(256, false);
	}

	public void SetPinned(bool value)
	{
		SetFlag(256, value);
	}

	public MarkerStyle GetMarkerStyle()
	{
		return markerStyle;
	}

	public void SetMarkerStyle(MarkerStyle value)
	{
		markerStyle = value;
	}

	public SeriesStyle GetSeriesStyle()
	{
		return seriesStyle;
	}

	public void SetSeriesStyle(SeriesStyle value)
	{
		seriesStyle = value;
	}

	internal ViewState GetAxisScale()
	{
		return axisScale;
	}

	internal void SetAxisScale(ViewState value)
	{
		axisScale = value;
		// A scale that is not locked sets Pinned, and a locked one clears it.
		SetPinned(!value.IsLocked());
	}

	/// <summary>
	/// Option values must stay below 65536, so the shifted presence bit never overlaps a value bit.
	/// </summary>
	internal bool HasFlag(int optionResetFlag)
	{
		return (flags & (optionResetFlag << 16)) != 0;
	}

	internal void AddFlag(int optionResetFlag)
	{
		flags |= optionResetFlag << 16;
	}

	internal bool GetFlagOr(int option, bool defaultValue)
	{
		if (!HasFlag(option))
		{
			return defaultValue;
		}
		return (flags & option) != 0;
	}

	/// <summary>
	/// For example, SetLocked(true) sets the presence bit 4 &lt;&lt; 16 = 262144 and the value bit
	/// 4, after which IsLocked returns true. Before any call, IsLocked gives its default of false.
	/// </summary>
	internal void SetFlag(int option, bool value)
	{
		AddFlag(option);
		if (value)
		{
			flags |= option;
		}
		else
		{
			flags &= ~option;
		}
	}
}
