/*
 * Holds per-object display state for a source object, which may be an ElementSpec, an ArrayFormula
 * or a DrawOptions. The state is hidden, locked and flagged values, an underline override, and
 * sub-holders created on demand. GetState derives a BuildOptions value from the source type, and
 * that value drives both GetOverrideKind and ApplyDefaults. When the source is an ElementSpec, a
 * newly created sub-holder is seeded from the matching sub-holder on its DrawOptions' state
 * holder. The flags field records which of hidden and locked were explicitly set.
 */
using System.Collections;

internal sealed class ObjectStateHolder
{
	/// <summary>
	/// CopyFrom fills this with a new list holding the same elements, and only when the other
	/// holder's list is non-empty.
	/// </summary>
	internal ArrayList itemList;

	internal byte[] dataBytes;

	private CellFormat8 primaryHolder;

	private PixelEntry secondaryHolder;

	private AreaFormat tertiaryHolder;

	private ZoomSettings nestedState;

	private bool hidden;

	private bool locked;

	/// <summary>
	/// Starts true. Disable, SetDirtyFlag(false) and the SetHidden, SetLocked and SetFlagged
	/// setters all clear it.
	/// </summary>
	private bool enabled = true;

	internal bool isMarked;

	[Tracked]
	private object source;

	internal bool hasOverride;

	private UnderlineStyle overrideValue;

	/// <summary>
	/// Bit value 1 marks locked as specified and bit value 2 marks hidden as specified. 65534 and
	/// 65533 are the masks that clear those bits, so flags 3 followed by SetHiddenSpecified(false)
	/// leaves 1.
	/// </summary>
	internal ushort flags;

	private bool flagged;

	internal ObjectStateHolder(object owner)
	{
		source = owner;
	}

	internal void Disable(object unused)
	{
		enabled = false;
	}

	internal bool IsEnabled()
	{
		if (enabled)
		{
			return true;
		}
		return false;
	}

	internal void SetEnabled(bool value)
	{
		enabled = value;
	}

	/// <summary>
	/// Writes the same field as SetEnabled.
	/// </summary>
	internal void SetDirtyFlag(bool value)
	{
		enabled = value;
	}

	/// <summary>
	/// Checks the source types in order ElementSpec, ArrayFormula, DrawOptions. A null or
	/// unrecognised source yields const_14.
	/// </summary>
	internal BuildOptions GetState()
	{
		if (source is ElementSpec)
		{
			return ((ElementSpec)source).GetBuildOptions();
		}
		if (source is ArrayFormula)
		{
			return ((ArrayFormula)source).GetBuildOptions();
		}
		if (source is DrawOptions)
		{
			return ((DrawOptions)source).GetBuildOptions();
		}
		return BuildOptions.const_14;
	}

	/// <summary>
	/// An explicit override always wins. Without one, the state picks a fixed style or falls back
	/// to overrideValue, including for states not listed. For example, const_21 gives const_4 and
	/// const_28 gives const_3.
	/// </summary>
	public UnderlineStyle GetOverrideKind()
	{
		if (!hasOverride)
		{
			return GetState() switch
			{
				BuildOptions.const_9 => UnderlineStyle.const_0, 
				BuildOptions.const_10 => UnderlineStyle.const_0, 
				BuildOptions.const_11 => UnderlineStyle.const_0, 
				BuildOptions.const_12 => overrideValue, 
				BuildOptions.const_13 => overrideValue, 
				BuildOptions.const_14 => overrideValue, 
				BuildOptions.const_15 => overrideValue, 
				BuildOptions.const_16 => overrideValue, 
				BuildOptions.const_17 => UnderlineStyle.const_0, 
				BuildOptions.const_18 => UnderlineStyle.const_0, 
				BuildOptions.const_19 => UnderlineStyle.const_0, 
				BuildOptions.const_20 => UnderlineStyle.const_0, 
				BuildOptions.const_21 => UnderlineStyle.const_4, 
				BuildOptions.const_22 => UnderlineStyle.const_4, 
				BuildOptions.const_23 => UnderlineStyle.const_4, 
				BuildOptions.const_24 => UnderlineStyle.const_4, 
				BuildOptions.const_25 => UnderlineStyle.const_4, 
				BuildOptions.const_26 => UnderlineStyle.const_4, 
				BuildOptions.const_27 => UnderlineStyle.const_4, 
				BuildOptions.const_28 => UnderlineStyle.const_3, 
				BuildOptions.const_29 => UnderlineStyle.const_3, 
				BuildOptions.const_30 => UnderlineStyle.const_3, 
				BuildOptions.const_31 => UnderlineStyle.const_3, 
				BuildOptions.const_32 => UnderlineStyle.const_3, 
				BuildOptions.const_33 => UnderlineStyle.const_3, 
				BuildOptions.const_34 => UnderlineStyle.const_3, 
				BuildOptions.const_35 => overrideValue, 
				BuildOptions.const_36 => overrideValue, 
				BuildOptions.const_37 => overrideValue, 
				BuildOptions.const_38 => overrideValue, 
				BuildOptions.const_39 => overrideValue, 
				BuildOptions.const_40 => overrideValue, 
				BuildOptions.const_41 => overrideValue, 
				BuildOptions.const_42 => overrideValue, 
				BuildOptions.const_43 => overrideValue, 
				BuildOptions.const_44 => overrideValue, 
				BuildOptions.const_45 => overrideValue, 
				BuildOptions.const_46 => overrideValue, 
				BuildOptions.const_47 => overrideValue, 
				BuildOptions.const_48 => overrideValue, 
				BuildOptions.const_49 => overrideValue, 
				BuildOptions.const_50 => UnderlineStyle.const_1, 
				BuildOptions.const_51 => UnderlineStyle.const_1, 
				BuildOptions.const_52 => UnderlineStyle.const_1, 
				BuildOptions.const_53 => UnderlineStyle.const_1, 
				BuildOptions.const_54 => UnderlineStyle.const_1, 
				BuildOptions.const_55 => UnderlineStyle.const_1, 
				BuildOptions.const_56 => UnderlineStyle.const_1, 
				_ => overrideValue, 
			};
		}
		return overrideValue;
	}

	public void SetOverride(UnderlineStyle value)
	{
		// The value is silently ignored when CheckHelper.SupportsOverride rejects the current
		// state. ForceOverride skips that check.
		if (CheckHelper.SupportsOverride(GetState()))
		{
			hasOverride = true;
			overrideValue = value;
		}
	}

	internal void ForceOverride(UnderlineStyle value)
	{
		hasOverride = true;
		overrideValue = value;
	}

	internal UnderlineStyle GetOverrideValue()
	{
		return overrideValue;
	}

	/// <summary>
	/// Scalars are copied directly. Each sub-holder the other holder has is first created here,
	/// possibly seeded from the parent DrawOptions, and then overwritten from the other holder.
	/// Sub-holders the other holder lacks are left unchanged here. nestedState is always a new
	/// instance, and dataBytes shares the same array reference.
	/// </summary>
	internal void CopyFrom(ObjectStateHolder other, CopyContext context)
	{
		flags = other.flags;
		locked = other.locked;
		hidden = other.hidden;
		flagged = other.flagged;
		overrideValue = other.overrideValue;
		hasOverride = other.hasOverride;
		enabled = other.enabled;
		isMarked = other.isMarked;
		if (other.primaryHolder != null)
		{
			EnsurePrimaryHolder();
			primaryHolder.CopyFrom(other.primaryHolder, context);
		}
		if (other.secondaryHolder != null)
		{
			EnsureSecondaryHolder();
			secondaryHolder.CopyFrom(other.secondaryHolder, context);
		}
		if (other.tertiaryHolder != null)
		{
			EnsureTertiaryHolder();
			tertiaryHolder.CopyFrom(other.tertiaryHolder, context);
		}
		if (other.nestedState != null)
		{
			nestedState = new ZoomSettings(this);
			nestedState.CopyFrom(other.nestedState);
		}
		dataBytes = other.dataBytes;
		if (other.itemList != null && other.itemList.Count > 0)
		{
			itemList = new ArrayList();
			for (int i = 0; i < other.itemList.Count; i++)
			{
				itemList.Add(other.itemList[i]);
			}
		}
	}

	internal CellFormat8 GetPrimaryHolder()
	{
		EnsurePrimaryHolder();
		return primaryHolder;
	}

	internal PixelEntry GetSecondaryHolder()
	{
		EnsureSecondaryHolder();
		return secondaryHolder;
	}

	/// <summary>
	/// The Peek methods return the field without creating it, so they may return null. Seeding code
	/// uses them so it never creates a parent's sub-holder.
	/// </summary>
	internal PixelEntry PeekSecondaryHolder()
	{
		return secondaryHolder;
	}

	internal CellFormat8 PeekPrimaryHolder()
	{
		return primaryHolder;
	}

	internal ZoomSettings PeekNestedState()
	{
		return nestedState;
	}

	internal AreaFormat GetTertiaryHolder()
	{
		EnsureTertiaryHolder();
		return tertiaryHolder;
	}

	internal AreaFormat PeekTertiaryHolder()
	{
		return tertiaryHolder;
	}

	internal ZoomSettings GetNestedState()
	{
		if (nestedState == null)
		{
			nestedState = new ZoomSettings(this);
		}
		return nestedState;
	}

	internal bool GetHidden()
	{
		return hidden;
	}

	/// <summary>
	/// Sets the value and its specified bit, and also clears enabled through SetDirtyFlag(false).
	/// </summary>
	internal void SetHidden(bool value)
	{
		hidden = value;
		flags |= 2;
		SetDirtyFlag(false);
	}

	/// <summary>
	/// Reports whether hidden was specified (bit 2), not the hidden value itself, which GetHidden
	/// returns.
	/// </summary>
	internal bool IsHidden()
	{
		return (flags & 2) != 0;
	}

	internal void SetHiddenSpecified(bool value)
	{
		if (value)
		{
			flags |= 2;
		}
		else
		{
			flags &= 65533;
		}
	}

	internal bool IsLocked()
	{
		return locked;
	}

	internal void SetLocked(bool value)
	{
		locked = value;
		flags |= 1;
		SetDirtyFlag(false);
	}

	/// <summary>
	/// Reads bit 1, which SetLocked and SetLockedSpecified set.
	/// </summary>
	internal bool IsSelected()
	{
		return (flags & 1) != 0;
	}

	internal void SetLockedSpecified(bool value)
	{
		if (value)
		{
			flags |= 1;
		}
		else
		{
			flags &= 65534;
		}
	}

	internal bool IsFlagged()
	{
		return flagged;
	}

	internal void SetFlagged(bool value)
	{
		flagged = value;
		SetDirtyFlag(false);
	}

	/// <summary>
	/// An ArrayFormula reaches its chart item through its ElementSpec's parent, an ElementSpec
	/// through its own parent, and a DrawOptions through its owner. Any other source gives null.
	/// </summary>
	internal ChartItem GetSourceInfo()
	{
		if (source == null)
		{
			return null;
		}
		if (source is ArrayFormula)
		{
			return ((ArrayFormula)source).GetElementSpec().GetParent().GetChartItem();
		}
		if (source is ElementSpec)
		{
			return ((ElementSpec)source).GetParent().GetChartItem();
		}
		if (source is DrawOptions)
		{
			return ((DrawOptions)source).GetOwner().GetChartItem();
		}
		return null;
	}

	/// <summary>
	/// Runs only once per holder. The copy happens only when the source is an ElementSpec whose
	/// DrawOptions has a state holder that already has a primary holder, and it passes a null copy
	/// context.
	/// </summary>
	private void EnsurePrimaryHolder()
	{
		if (primaryHolder == null)
		{
			primaryHolder = new CellFormat8(GetSourceInfo(), this);
			if (source == null)
			{
				return;
			}
			ElementSpec spec = source as ElementSpec;
			if (spec == null)
			{
				return;
			}
			DrawOptions options = spec.GetDrawOptions();
			if (options != null && options.GetStateHolder() != null)
			{
				CellFormat8 parentFormat = options.GetStateHolder().PeekPrimaryHolder();
				if (parentFormat != null)
				{
					primaryHolder.CopyFrom(parentFormat, null);
				}
			}
		}
	}

	private void EnsureSecondaryHolder()
	{
		if (secondaryHolder == null)
		{
			secondaryHolder = new PixelEntry(GetSourceInfo(), this);
			if (source == null)
			{
				return;
			}
			ElementSpec spec = source as ElementSpec;
			if (spec == null)
			{
				return;
			}
			DrawOptions options = spec.GetDrawOptions();
			if (options != null && options.GetStateHolder() != null)
			{
				PixelEntry parentEntry = options.GetStateHolder().PeekSecondaryHolder();
				if (parentEntry != null)
				{
					secondaryHolder.CopyFrom(parentEntry, null);
				}
			}
		}
	}

	private void EnsureTertiaryHolder()
	{
		if (tertiaryHolder == null)
		{
			// Unlike the other two sub-holders, this one is constructed with the raw source rather
			// than the chart item from GetSourceInfo.
			tertiaryHolder = new AreaFormat(source, this);
			if (source == null)
			{
				return;
			}
			ElementSpec spec = source as ElementSpec;
			if (spec == null)
			{
				return;
			}
			DrawOptions options = spec.GetDrawOptions();
			if (options != null && options.GetStateHolder() != null)
			{
				AreaFormat parentArea = options.GetStateHolder().PeekTertiaryHolder();
				if (parentArea != null)
				{
					tertiaryHolder.CopyFrom(parentArea, null);
				}
			}
		}
	}

	/// <summary>
	/// Unlisted states leave everything unchanged. The hidden and locked cases set the field and
	/// its specified bit directly instead of calling SetHidden or SetLocked, so enabled is not
	/// cleared. The ZoomSettings cases replace any existing nested state.
	/// </summary>
	internal void ApplyDefaults()
	{
		switch (GetState())
		{
		default:
			return;
		case BuildOptions.const_61:
		case BuildOptions.const_62:
			hidden = true;
			SetHiddenSpecified(true);
			EnsureSecondaryHolder();
			GetTertiaryHolder().ApplyDefaults(GetState());
			return;
		case BuildOptions.const_12:
		case BuildOptions.const_64:
			EnsureSecondaryHolder();
			GetTertiaryHolder().ApplyDefaults(GetState());
			return;
		case BuildOptions.const_13:
			locked = true;
			SetLockedSpecified(true);
			EnsureSecondaryHolder();
			EnsurePrimaryHolder();
			GetTertiaryHolder().ApplyDefaults(GetState());
			return;
		case BuildOptions.const_35:
		case BuildOptions.const_36:
		case BuildOptions.const_47:
		case BuildOptions.const_48:
			nestedState = new ZoomSettings(this);
			return;
		case BuildOptions.const_44:
			nestedState = new ZoomSettings(this);
			// Only const_44 sets the new zoom level to 0 after creating it.
			nestedState.ZoomLevel(0);
			return;
		case BuildOptions.const_37:
		case BuildOptions.const_38:
		case BuildOptions.const_39:
		case BuildOptions.const_57:
			GetTertiaryHolder().ApplyDefaults(GetState());
			return;
		case BuildOptions.const_60:
			// Creates the secondary holder if needed and disables it before the area defaults are
			// applied.
			GetSecondaryHolder().SetEnabled(false);
			GetTertiaryHolder().ApplyDefaults(GetState());
			return;
		}
	}

	internal object GetWrappedObject()
	{
		return source;
	}
}
