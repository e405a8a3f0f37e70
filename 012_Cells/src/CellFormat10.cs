/*
 * Models a checkbox shape whose settings live in a FormatFlags2, with the check state kept as a
 * marker string in that format's FontName. WriteToStore fills the format from the shape's data
 * when data exists, and each setter writes one format field and marks the matching property
 * changed.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CellFormat10 : ShapeElement3
{
	internal CellFormat10(CellData data)
		: base(data)
	{
		Format = new FormatFlags2();
	}

	private FormatFlags2 GetFormat()
	{
		return (FormatFlags2)base.Format;
	}

	[SpecialName]
	public override ValueKind7 GetKind()
	{
		return ValueKind7.CheckBox;
	}

	internal override void WriteToStore()
	{
		if (Data != null)
		{
			Signature = -2134900416;
			MarkChanged(PropertyId.NumberFormat);
			// Width and height are the data's point sizes converted to units. The check marker
			// starts as the unchecked literal, and the NumberFormat field receives the document
			// name.
			Format.Width = UnitConverter3.ToUnits(Data.GetWidthPoints());
			Format.Height = UnitConverter3.ToUnits(Data.GetHeightPoints());
			GetFormat().VerticalAlign = 4;
			GetFormat().FontName = "PLR2";
			GetFormat().Caption = Data.BuildShapeName();
			GetFormat().NumberFormat = Data.GetDocument().GetName();
			Status = StatusCodes.Ready;
		}
	}

	internal override int GetSize(PropertyId property)
	{
		return FormatFlags2.ToFlagMask(property);
	}

	/// <summary>
	/// Reads the NumberFormat field rather than FontName, because FontName holds the check state.
	/// </summary>
	public string GetFontName()
	{
		return GetFormat().NumberFormat;
	}

	public void SetFontName(string value)
	{
		GetFormat().NumberFormat = value;
		MarkChanged(PropertyId.NumberFormat);
	}

	/// <summary>
	/// Hidden is the inverse of the Visible flag.
	/// </summary>
	public Flag GetHidden()
	{
		if (!Format.GetFlag(FlagId.Visible))
		{
			return Flag.Yes;
		}
		return Flag.No;
	}

	public void SetHidden(Flag value)
	{
		Format.SetFlag(FlagId.Visible, value == Flag.No);
		MarkChanged(PropertyId.Flags);
	}

	public bool GetBold()
	{
		return Format.GetFlag(FlagId.Bold);
	}

	public void SetBold(bool value)
	{
		Format.SetFlag(FlagId.Bold, value);
		MarkChanged(PropertyId.Flags);
	}

	public string GetCaption()
	{
		return Format.Caption;
	}

	public void SetCaption(string value)
	{
		Format.Caption = value;
		MarkChanged(PropertyId.Caption);
	}

	public Alignment6 GetAlignment()
	{
		return (Alignment6)Format.Alignment;
	}

	public void SetAlignment(Alignment6 value)
	{
		Format.Alignment = (int)value;
		MarkChanged(PropertyId.Alignment);
	}

	public Alignment3 GetBorderStyle()
	{
		return (Alignment3)Format.Border;
	}

	public void SetBorderStyle(Alignment3 value)
	{
		Format.Border = (byte)value;
		MarkChanged(PropertyId.BorderStyle);
	}

	public byte[] GetRawBytes()
	{
		return Format.Data;
	}

	public void SetRawBytes(byte[] value)
	{
		Format.Data = value;
		MarkChanged(PropertyId.RawData);
	}

	public char GetSeparator()
	{
		return Format.Separator;
	}

	public void SetSeparator(char value)
	{
		Format.Separator = value;
		MarkChanged(PropertyId.Separator);
	}

	/// <summary>
	/// A null marker or the unchecked literal reads as UnChecked, the checked literal reads as
	/// Checked, and any other string reads as Mixed.
	/// </summary>
	public CheckMode GetCheckMode()
	{
		if (GetFormat().FontName == null)
		{
			return CheckMode.UnChecked;
		}
		if (!(GetFormat().FontName == "PLC3"))
		{
			if (!(GetFormat().FontName == "PLR2"))
			{
				return CheckMode.Mixed;
			}
			return CheckMode.UnChecked;
		}
		return CheckMode.Checked;
	}

	/// <summary>
	/// Notify runs before the new marker is stored.
	/// </summary>
	public void SetCheckMode(CheckMode value)
	{
		Notify((object)value);
		ApplyCheckMode(value);
	}

	internal void ApplyCheckMode(CheckMode mode)
	{
		switch (mode)
		{
		case CheckMode.Checked:
			GetFormat().FontName = "PLC3";
			break;
		case CheckMode.UnChecked:
			GetFormat().FontName = "PLR2";
			break;
		// Any mode other than Checked or UnChecked stores a third literal, which GetCheckMode
		// reads back as Mixed.
		default:
			GetFormat().FontName = "PLB0C3";
			break;
		}
		MarkChanged(PropertyId.CheckState);
	}

	/// <summary>
	/// Needs both the Flagged changed mark and BorderBottom 1, so SetFlagged(false) makes this
	/// false either way.
	/// </summary>
	public bool IsFlagged()
	{
		if (IsChanged(PropertyId.Flagged))
		{
			return GetFormat().BorderBottom == 1;
		}
		return false;
	}

	public void SetFlagged(bool value)
	{
		GetFormat().BorderBottom = (byte)(value ? 1 : 0);
		SetChanged(PropertyId.Flagged, value);
	}
}
