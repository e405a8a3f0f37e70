/// <summary>
/// Exposes cell format settings kept in a FormatFlags2 object that the constructor stores in the
/// inherited bhwz field. Each getter reads one field or bit flag, sometimes casting it to an enum
/// or converting it with UnitConverter3.mtc. Each setter writes that same field and then passes the
/// changed property's PropertyId to bhxb. Initialize fills in defaults only when bhww is set.
/// </summary>
internal sealed class ChannelSettings : ShapeElement3
{
	/// <summary>
	/// Relies on the constructor having stored a FormatFlags2 in bhwz. Any other object there would
	/// make this cast throw InvalidCastException.
	/// </summary>
	private FormatFlags2 GetFlags()
	{
		return (FormatFlags2)bhwz;
	}

	public override ValueKind7 GetKind()
	{
		return ValueKind7.deybv;
	}

	internal override void Initialize()
	{
		// Without bhww nothing is written, so the fields keep the values the constructor gave
		// them.
		if (bhww != null)
		{
			bhwy = -2147155647;
			bhwz.bgof = 746604571;
			// Width and the albx value pass through UnitConverter3.mtc before they are stored, the
			// same conversion GetScale and SetScale apply to IndentLevel.
			bhwz.bgom = UnitConverter3.mtc(bhww.GetWidthPoints());
			bhwz.bgon = UnitConverter3.mtc(bhww.albx());
			// cbge and BorderRight are the fields behind GetMode and GetLevel. After this runs,
			// mode reads as enum value 1 and level as enum value 2.
			GetFlags().VerticalAlign = 3;
			GetFlags().cbge = 1;
			GetFlags().BorderRight = 2;
			bhwx = StatusCodes.axoy;
		}
	}

	/// <summary>
	/// Maps the property id to a mask through FormatFlags2.ToFlagMask and reads no instance state.
	/// </summary>
	internal override int ComputeChecksum(PropertyId property)
	{
		return FormatFlags2.ToFlagMask(property);
	}

	internal ChannelSettings(CellData cellData)
		: base(cellData)
	{
		bhwz = new FormatFlags2();
	}

	public int GetPriority()
	{
		return GetFlags().Rotation;
	}

	public void SetPriority(int value)
	{
		GetFlags().Rotation = value;
		// Every setter follows this order: write the field first, then call bhxb with the property
		// id.
		bhxb((PropertyId)25);
	}

	public double GetScale()
	{
		return UnitConverter3.mtc(GetFlags().IndentLevel);
	}

	public void SetScale(double value)
	{
		GetFlags().IndentLevel = UnitConverter3.mtc(value);
		bhxb((PropertyId)29);
	}

	public int GetOffset()
	{
		return GetFlags().Precision;
	}

	public void SetOffset(int value)
	{
		GetFlags().Precision = value;
		bhxb((PropertyId)30);
	}

	public int GetTimeout()
	{
		return GetFlags().Scale;
	}

	public void SetTimeout(int value)
	{
		GetFlags().Scale = value;
		bhxb((PropertyId)31);
	}

	public int GetRetries()
	{
		return GetFlags().Step;
	}

	public void SetRetries(int value)
	{
		GetFlags().Step = value;
		bhxb((PropertyId)32);
	}

	public int GetDelay()
	{
		return GetFlags().Radix;
	}

	public void SetDelay(int value)
	{
		GetFlags().Radix = value;
		bhxb((PropertyId)33);
	}

	public AccessLevel GetMode()
	{
		return (AccessLevel)GetFlags().cbge;
	}

	public void SetMode(AccessLevel value)
	{
		GetFlags().cbge = (byte)value;
		bhxb((PropertyId)35);
	}

	public api GetFormat()
	{
		return (api)GetFlags().BorderTop;
	}

	public void SetFormat(api value)
	{
		GetFlags().BorderTop = (byte)value;
		bhxb((PropertyId)38);
	}

	public ipq GetLevel()
	{
		return (ipq)GetFlags().BorderRight;
	}

	public void SetLevel(ipq value)
	{
		GetFlags().BorderRight = (byte)value;
		bhxb((PropertyId)37);
	}

	public Rarity GetCategory()
	{
		return (Rarity)GetFlags().BorderLeft;
	}

	public void SetCategory(Rarity value)
	{
		GetFlags().BorderLeft = (byte)value;
		bhxb((PropertyId)36);
	}

	public ObjectType2 GetSource()
	{
		return (ObjectType2)bhwz.bgoi;
	}

	public void SetSource(ObjectType2 value)
	{
		bhwz.bgoi = (byte)value;
		bhxb((PropertyId)1);
	}

	public int GetCount()
	{
		return bhwz.bgoj;
	}

	public void SetCount(int value)
	{
		bhwz.bgoj = value;
		bhxb((PropertyId)2);
	}

	public Alignment3 GetStatus()
	{
		return (Alignment3)bhwz.bgok;
	}

	public void SetStatus(Alignment3 value)
	{
		bhwz.bgok = (byte)value;
		bhxb((PropertyId)7);
	}

	internal bool IsEnabled()
	{
		return bhwz.bgow((FlagId)12);
	}

	internal void SetEnabled(bool value)
	{
		// The bool setters all pass PropertyId 14, even though each one toggles a different
		// FlagId.
		bhwz.bgow((FlagId)12, value);
		bhxb((PropertyId)14);
	}

	public bool IsVisible6()
	{
		return bhwz.bgow((FlagId)14);
	}

	public void SetVisible(bool value)
	{
		bhwz.bgow((FlagId)14, value);
		bhxb((PropertyId)14);
	}

	public bool IsLocked4()
	{
		return bhwz.bgow((FlagId)10);
	}

	public void SetLocked2(bool value)
	{
		bhwz.bgow((FlagId)10, value);
		bhxb((PropertyId)14);
	}

	public bool IsReadOnly2()
	{
		return bhwz.bgow((FlagId)19);
	}

	public void SetReadOnly2(bool value)
	{
		bhwz.bgow((FlagId)19, value);
		bhxb((PropertyId)14);
	}

	public bool IsHidden()
	{
		return bhwz.bgow((FlagId)21);
	}

	public void SetHidden2(bool value)
	{
		bhwz.bgow((FlagId)21, value);
		bhxb((PropertyId)14);
	}

	public bool IsActive()
	{
		// Flag 27 is stored inverted. SetActive(true) clears it, and IsActive then returns true.
		return !bhwz.bgow((FlagId)27);
	}

	public void SetActive(bool value)
	{
		bhwz.bgow((FlagId)27, !value);
		bhxb((PropertyId)14);
	}

	public bool IsSelected()
	{
		return bhwz.bgow((FlagId)26);
	}

	public void SetSelected(bool value)
	{
		bhwz.bgow((FlagId)26, value);
		bhxb((PropertyId)14);
	}

	public string GetLabel()
	{
		return GetFlags().FontName;
	}

	public void SetLabel(string value)
	{
		// Notify sees the value before it is stored. StoreLabel on its own writes the label
		// without calling Notify.
		Notify(value);
		StoreLabel(value);
	}

	internal void StoreLabel(string value)
	{
		GetFlags().FontName = value;
		bhxb((PropertyId)40);
	}

	public bool IsDirty()
	{
		return bhwz.bgow((FlagId)29);
	}

	public void SetDirty(bool value)
	{
		bhwz.bgow((FlagId)29, value);
		bhxb((PropertyId)14);
	}

	public double GetDuration()
	{
		// A LastIndex of -1 comes back as -1.0, without any unit conversion.
		if (GetFlags().LastIndex == -1)
		{
			return -1.0;
		}
		return UnitConverter3.mtc(GetFlags().LastIndex);
	}

	public void SetDuration(double value)
	{
		int num = UnitConverter3.mtc(value);
		GetFlags().LastIndex = num;
		// Besides passing PropertyId 34 to bhxb, this adds id 42 to the flags' own set and then
		// sets Pattern to 1.
		GetFlags().AddFlag((PropertyId)42);
		bhxb((PropertyId)34);
		GetFlags().Pattern = 1;
	}
}
