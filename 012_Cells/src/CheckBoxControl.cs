/*
 * A check-box shape that stores a three-valued check mode. The public setters also report a
 * matching cell value through NotifyValueChanged when ImageBytes is non-null, while
 * SetCheckStateRaw and PeekCheckState read or write only the field.
 */
using System;
using System.ComponentModel;

internal sealed class CheckBoxControl : CellData
{
	private CheckMode checkVal;

	/// <summary>
	/// Starts as true for every new check box.
	/// </summary>
	internal bool onlyOneCell = true;

	internal CheckBoxControl(ShapeCollection2 owner)
		: base(owner, ShapeKind4.CheckBox, (object) owner)
	{
		TextFrame = new StyledText(owner.GetSheet(), this);
	}

	public bool IsChecked()
	{
		return this.checkVal == CheckMode.Checked;
	}

	public void SetChecked(bool value)
	{
		if (value)
		{
			this.SetCheckState(CheckMode.Checked);
			return;
		}
		this.SetCheckState(CheckMode.UnChecked);
	}

	[Obsolete("Use CheckBox.CheckValueType property instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[InternalUse]
	public CheckMode CheckValueType
	{
		get
		{
			return this.checkVal;
		}
		set
		{
			this.SetCheckState(value);
		}
	}

	/// <summary>
	/// When ImageBytes is set, ApplyRenderingUpdate runs before the field is read.
	/// </summary>
	public CheckMode GetCheckState()
	{
		if (this.ImageBytes != null)
		{
			this.ApplyRenderingUpdate();
		}
		return this.checkVal;
	}

	/// <summary>
	/// The mode is stored before any notification. The notified value is true for Checked, a pooled
	/// string for Mixed, and false for any other mode.
	/// </summary>
	public void SetCheckState(CheckMode value)
	{
		this.checkVal = value;
		if (this.ImageBytes != null)
		{
			object cellValue = false;
			if (value == CheckMode.Checked)
			{
				cellValue = true;
			}
			else
			{
				if (value == CheckMode.Mixed)
				{
					cellValue = StringPool.Lookup(-187720498);
				}
				else
				{
					cellValue = false;
				}
			}
			this.NotifyValueChanged(cellValue);
		}
	}

	internal void SetCheckStateRaw(CheckMode value)
	{
		this.checkVal = value;
	}

	internal CheckMode PeekCheckState()
	{
		return this.checkVal;
	}

	/// <summary>
	/// The three-state flag has no field of its own and is kept in the base class's effect-enabled
	/// setting.
	/// </summary>
	public bool IsThreeState()
	{
		return this.IsEffectEnabled();
	}

	public void SetThreeState(bool value)
	{
		this.SetEffectEnabled(value);
	}

	/// <summary>
	/// The check mode is copied directly, so no value-changed notification is raised; the base copy
	/// follows.
	/// </summary>
	internal void CopyStateFrom(CheckBoxControl cb, CopyContext context)
	{
		this.checkVal = cb.checkVal;
		base.CopyFrom(cb, context);
	}
}
