/*
 * Keeps a shape's format values in a CoderBase and reports each change. Every setter stores its
 * value into the coder and then calls MarkChanged with its PropertyId. ToFlag maps each such id to
 * a single bit, so several changes can be combined into one mask. OnLoad fills in defaults, the
 * name and the size from the owner, but only when an owner exists.
 */
using System;
using System.Runtime.CompilerServices;
using Aspose.Cells.GridDesktop;

internal sealed class ShapeFormatState : ShapeElement3
{
	internal ShapeFormatState(CellData sheet) : base(sheet)
	{
		this.Coder = new CoderBase();
		this.Coder.Options = 8388635;
	}

	internal override void OnLoad()
	{
		// Without an owner, nothing is initialised and the status is left unchanged.
		if (this.Owner != null)
		{
			this.TypeCode = 43;
			this.Coder.Spacing = -2147483642;
			this.Coder.ForeColor = -2147483640;
			this.Coder.BackColor = -2147483643;
			this.Coder.Name = base.Owner.BuildShapeName();
			// Width and height come from the owner in points and are converted to EMU.
			this.Coder.Width = UnitConverter3.ToEmu(this.Owner.GetWidthPoints());
			this.Coder.Height = UnitConverter3.ToEmu(this.Owner.GetHeightPoints());
			this.Status = StatusCodes.Ready;
			// The tooltip is created only after the coder and the status are set.
			this.CreateToolTip();
		}
	}

	[SpecialName]
	public override ValueKind7 GetCategory()
	{
		return ValueKind7.Label;
	}

	/// <summary>
	/// Each known id maps to a distinct power of two, from 1 for Fill to 4096 for Placement, so
	/// flags can be OR-ed together; unknown ids give 0. For example, Name and Font together give 8
	/// | 64 = 72.
	/// </summary>
	internal override int ToFlag(PropertyId value)
	{
		int result;
		switch (value)
		{
		case PropertyId.Fill:
			result = 1;
			break;
		case PropertyId.Line:
			result = 2;
			break;
		case PropertyId.Visible:
			result = 4;
			break;
		case PropertyId.Name:
			result = 8;
			break;
		case PropertyId.Alignment:
			result = 16;
			break;
		case PropertyId.Rotation:
			result = 32;
			break;
		case PropertyId.Font:
			result = 64;
			break;
		case PropertyId.Spacing:
			result = 128;
			break;
		case PropertyId.Style:
			result = 256;
			break;
		case PropertyId.Mode:
			result = 512;
			break;
		case PropertyId.Data:
			result = 1024;
			break;
		case PropertyId.Symbol:
			result = 2048;
			break;
		case PropertyId.Placement:
			result = 4096;
			break;
		default:
			result = 0;
			break;
		}
		return result;
	}

	public string GetName()
	{
		return this.Coder.Name;
	}

	public void SetName(string value)
	{
		// Renaming also marks the document's settings as modified, which none of the other setters
		// do.
		base.Owner.GetPresentation().GetDocument().GetSettings().IsModified = true;
		this.Coder.Name = value;
		base.MarkChanged(PropertyId.Name);
	}

	public Alignment6 GetAlignment()
	{
		return (Alignment6)this.Coder.Alignment;
	}

	public void SetAlignment(Alignment6 value)
	{
		this.Coder.Alignment = (int)value;
		base.MarkChanged(PropertyId.Alignment);
	}

	public int GetSpacing()
	{
		return this.Coder.Spacing;
	}

	public void SetSpacing(int value)
	{
		this.Coder.Spacing = value;
		base.MarkChanged(PropertyId.Spacing);
	}

	public ObjectType2 GetStyle()
	{
		return (ObjectType2)this.Coder.Style;
	}

	public void SetStyle(ObjectType2 value)
	{
		// The value is stored as a byte, so only the low eight bits of the enum value are kept.
		this.Coder.Style = (byte)value;
		base.MarkChanged(PropertyId.Style);
	}

	public Alignment3 GetMode()
	{
		return(Alignment3)this.Coder.Mode;
	}

	public void SetMode(Alignment3 value)
	{
		this.Coder.Mode = (byte)value;
		base.MarkChanged(PropertyId.Mode);
	}

	public byte[] GetData()
	{
		return this.Coder.Data;
	}

	public void SetData(byte[] value)
	{
		this.Coder.Data = value;
		base.MarkChanged(PropertyId.Data);
	}

	public char GetSymbol()
	{
		return this.Coder.Symbol;
	}

	public void SetSymbol(char value)
	{
		this.Coder.Symbol = value;
		base.MarkChanged(PropertyId.Symbol);
	}

	public bool GetVisible()
	{
		// Visibility is held in the coder's flag set rather than in a field of its own.
		return this.Coder.Flag(FlagId.Visible);
	}

	public void SetVisible(bool value)
	{
		this.Coder.Flag(FlagId.Visible, value);
		base.MarkChanged(PropertyId.Visible);
	}
}
