/*
 * Exposes a shape element's settings as getter and setter method pairs over one FormatFlags2 held
 * in FormatData. Each setter writes one field and then raises a change notice with its PropertyId,
 * so listeners see the new value. SyncState fills the size and default fields from SourceData. The
 * stored fields do not follow the accessor names; for example, ItemKind lives in HorizontalAlign
 * and Rarity in BorderLeft, so any change to FormatFlags2 must keep this mapping.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

internal sealed class ObjectStateWrapper : ShapeElement3
{
	/// <summary>
	/// FormatData is set to a FormatFlags2 here, and the cast in GetFormat relies on that.
	/// </summary>
	internal ObjectStateWrapper(CellData data) : base(data)
	{
		this.FormatData = new FormatFlags2();
	}

	private FormatFlags2 GetFormat()
	{
		return (FormatFlags2)this.FormatData;
	}

	public override ValueKind7 Kind
	{
		get
		{
			return ValueKind7.Shape;
		}
	}

	internal override void SyncState()
	{
		// Without SourceData nothing changes. Otherwise width and height come from SourceData
		// through UnitConverter3, the three byte fields get fixed defaults, and Status becomes
		// Ready as the last step.
		if (this.SourceData != null)
		{
			this.StateMask = -2147417760;
			this.FormatData.Width = UnitConverter3.Convert(this.SourceData.GetWidthPoints());
			this.FormatData.Height = UnitConverter3.Convert(this.SourceData.GetHeightPoints());
			this.GetFormat().HorizontalAlign = 3;
			this.GetFormat().VerticalAlign = 2;
			this.GetFormat().FillStyle = 0;
			this.Status = StatusCodes.Ready;
		}
	}

	internal override int ReadFlag(PropertyId id)
	{
		return FormatFlags2.ToFlagMask(id);
	}

	public Category2 ItemKind()
	{
		return (Category2)this.GetFormat().HorizontalAlign;
	}

	/// <summary>
	/// The enum-typed setters store their value as a single byte, so the unchecked cast truncates
	/// underlying values outside 0..255.
	/// </summary>
	public void ItemKind(Category2 value)
	{
		this.GetFormat().HorizontalAlign = (byte)value;
		this.RaiseChanged(PropertyId.ItemKind);
	}

	public double Weight()
	{
		return UnitConverter3.Convert(this.GetFormat().IndentLevel);
	}

	public void Weight(double value)
	{
		this.GetFormat().IndentLevel = UnitConverter3.Convert(value);
		this.RaiseChanged(PropertyId.Weight);
	}

	public int Durability()
	{
		return this.GetFormat().Precision;
	}

	public void Durability(int value)
	{
		this.GetFormat().Precision = value;
		this.RaiseChanged(PropertyId.Durability);
	}

	public int Level()
	{
		return this.GetFormat().Scale;
	}

	public void Level(int value)
	{
		this.GetFormat().Scale = value;
		this.RaiseChanged(PropertyId.Level);
	}

	public int Experience()
	{
		return this.GetFormat().Step;
	}

	public void Experience(int value)
	{
		this.GetFormat().Step = value;
		this.RaiseChanged(PropertyId.Experience);
	}

	public AccessLevel AccessLevel()
	{
		return (AccessLevel)this.GetFormat().FillStyle;
	}

	public void AccessLevel(AccessLevel value)
	{
		this.GetFormat().FillStyle = (byte)value;
		this.RaiseChanged(PropertyId.AccessLevel);
	}

	public Rarity Rarity()
	{
		return (Rarity)this.GetFormat().BorderLeft;
	}

	public void Rarity(Rarity value)
	{
		this.GetFormat().BorderLeft = (byte)value;
		this.RaiseChanged(PropertyId.Rarity);
	}

	public Classification Classification()
	{
		return (Classification)this.GetFormat().BorderBottom;
	}

	public void Classification(Classification value)
	{
		this.GetFormat().BorderBottom = (byte)value;
		this.RaiseChanged(PropertyId.Classification);
	}

	public string Title()
	{
		return this.GetFormat().FontName;
	}

	/// <summary>
	/// Notify runs with the new title before it is stored. SetTitleValue stores the title and
	/// raises the change without calling Notify.
	/// </summary>
	public void Title(string value)
	{
		this.Notify(value);
		this.SetTitleValue(value);
	}

	internal void SetTitleValue(string value)
	{
		this.GetFormat().FontName = value;
		this.RaiseChanged(PropertyId.Title);
	}

	public ObjectType2 ObjectType()
	{
		return (ObjectType2)this.FormatData.TypeCode;
	}

	public void ObjectType(ObjectType2 value)
	{
		this.FormatData.TypeCode = (byte)value;
		this.RaiseChanged(PropertyId.ObjectType);
	}

	public int Quantity()
	{
		return this.FormatData.Count;
	}

	public void Quantity(int value)
	{
		this.FormatData.Count = value;
		this.RaiseChanged(PropertyId.Quantity);
	}

	public Alignment3 Alignment()
	{
		return (Alignment3)this.FormatData.AlignmentCode;
	}

	public void Alignment(Alignment3 value)
	{
		this.FormatData.AlignmentCode = (byte)value;
		this.RaiseChanged(PropertyId.Alignment);
	}

	public bool IsVisible5()
	{
		return this.FormatData.Flag(FlagId.Visible);
	}

	/// <summary>
	/// IsVisible and IsLocked both go through FormatData.Flag and raise the shared StateFlags
	/// notice rather than a property of their own.
	/// </summary>
	public void IsVisible(bool value)
	{
		this.FormatData.Flag(FlagId.Visible, value);
		this.RaiseChanged(PropertyId.StateFlags);
	}

	public bool IsLocked3()
	{
		return this.FormatData.Flag(FlagId.Locked);
	}

	public void IsLocked(bool value)
	{
		this.FormatData.Flag(FlagId.Locked, value);
		this.RaiseChanged(PropertyId.StateFlags);
	}

	/// <summary>
	/// A stored LastIndex of -1 is returned directly as -1.0 instead of going through
	/// UnitConverter3.
	/// </summary>
	public double Opacity()
	{
		if (this.GetFormat().LastIndex == -1)
		{
			return -1.0;
		}
		return UnitConverter3.Convert(this.GetFormat().LastIndex);
	}

	/// <summary>
	/// The OpacitySet flag is added before the notice, but Pattern becomes 1 only after it, so
	/// listeners still see the old Pattern.
	/// </summary>
	public void Opacity(double value)
	{
		int converted = UnitConverter3.Convert(value);
		this.GetFormat().LastIndex = converted;
		this.GetFormat().AddFlag(PropertyId.OpacitySet);
		this.RaiseChanged(PropertyId.Opacity);
		this.GetFormat().Pattern = 1;
	}
} // class ObjectStateWrapper
