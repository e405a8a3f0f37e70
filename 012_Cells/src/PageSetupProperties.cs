/// <summary>
/// Wraps a form control's encoded settings in bhwz, which the constructor fills with defaults.
/// Getters read bhwz fields, with enum values stored as bytes. Each setter writes its field and
/// then calls bhxb with the matching PropertyId. GetFlagBit gives each PropertyId its own
/// power-of-two bit from 4 to 16384, and 0 for ids it does not know. ApplyBounds copies the size
/// from bhww into bhwz, converted by UnitConverter3.mtc, and does nothing while bhww is null.
/// </summary>
internal sealed class PageSetupProperties : ShapeElement3
{
	internal PageSetupProperties(CellData cellData)
		: base(cellData)
	{
		bhwz = new CoderBase();
		bhwz.bgof = 27;
		bhwz.bgok = 0;
		bhwz.bgoi = 1;
		bhwz.bgoj = -2147483642;
		bhwz.bgoh = -2147483633;
		bhwz.bgou = 2;
	}

	public override ValueKind7 GetKind()
	{
		return ValueKind7.FormControl;
	}

	internal override void ApplyBounds()
	{
		if (bhww != null)
		{
			bhwy = 512;
			bhwz.bgom = UnitConverter3.mtc(bhww.GetWidthPoints());
			bhwz.bgon = UnitConverter3.mtc(bhww.albx());
			bhwx = StatusCodes.axpf;
		}
	}

	internal override int GetFlagBit(PropertyId id)
	{
		switch (id)
		{
		case PropertyId.ReadOnly:
			return 4;
		case PropertyId.Offset:
			return 8;
		case PropertyId.Width:
			return 16;
		case PropertyId.LabelPosition:
			return 32;
		case PropertyId.Height:
			return 64;
		case PropertyId.LineStyle:
			return 128;
		case PropertyId.Alignment:
			return 256;
		case PropertyId.Visible:
			return 512;
		case PropertyId.CustomData:
			return 1024;
		case PropertyId.FillMode:
			return 2048;
		case PropertyId.ShowLabel:
			return 4096;
		case PropertyId.Shadow:
			return 8192;
		case PropertyId.Transparency:
			return 16384;
		default:
			return 0;
		}
	}

	public override bool IsReadOnly()
	{
		return nra(PropertyId.ReadOnly);
	}

	public override void SetReadOnly(bool value)
	{
		bhxa(PropertyId.ReadOnly, value);
	}

	public int GetOffset()
	{
		return bhwz.bgoj;
	}

	public void SetOffset(int value)
	{
		bhwz.bgoj = value;
		bhxb(PropertyId.Offset);
	}

	public ObjectType2 GetLabelPosition()
	{
		return (ObjectType2)bhwz.bgoi;
	}

	public void SetLabelPosition(ObjectType2 value)
	{
		bhwz.bgoi = (byte)value;
		bhxb(PropertyId.LabelPosition);
	}

	public ink GetLineStyle2()
	{
		return (ink)bhwz.bgot;
	}

	public void SetLineStyle(ink value)
	{
		bhwz.bgot = (byte)value;
		bhxb(PropertyId.LineStyle);
	}

	public Alignment3 GetAlignment()
	{
		return (Alignment3)bhwz.bgok;
	}

	public void SetAlignment(Alignment3 value)
	{
		bhwz.bgok = (byte)value;
		bhxb(PropertyId.Alignment);
	}

	public byte[] GetCustomData()
	{
		return bhwz.bgoo;
	}

	public void SetCustomData(byte[] value)
	{
		bhwz.bgoo = value;
		bhxb(PropertyId.CustomData);
	}

	public amx GetFillMode()
	{
		return (amx)bhwz.bgou;
	}

	public void SetFillMode(amx value)
	{
		bhwz.bgou = (byte)value;
		bhxb(PropertyId.FillMode);
	}

	public bool GetShowLabel()
	{
		return nra(PropertyId.ShowLabel);
	}

	public void SetShowLabel(bool value)
	{
		bhxa(PropertyId.ShowLabel, value);
	}
}
