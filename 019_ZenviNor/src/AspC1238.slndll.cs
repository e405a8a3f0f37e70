/// <summary>
/// Holds properties decoded from a byte array, using code-page settings for every string. The
/// constructor marks the owner as SORTENTS, and Reset rereads all fields after base.Reset(). The
/// get/set pairs only store and return values.
/// </summary>
internal sealed class EntityProperties2 : CadSolidData
{
	private CodePageSettings codePageSettings;

	private int index;

	private int length;

	private double scale;

	private bool visible;

	private bool locked;

	private bool frozen;

	private bool hidden;

	private bool enabled;

	private bool selected;

	private bool printable;

	private int weight;

	private int mode;

	private string label;

	private string description;

	public EntityProperties2(byte[] data, CodePageSettings settings)
		: base(data)
	{
		codePageSettings = settings;
		SetOwner(RecordKind2.SORTENTS);
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public int GetLength()
	{
		return length;
	}

	public void SetLength(int value)
	{
		length = value;
	}

	public double GetScale6()
	{
		return scale;
	}

	public void SetScale6(double value)
	{
		scale = value;
	}

	public bool GetVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	public bool GetLocked()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
	}

	public bool GetFrozen()
	{
		return frozen;
	}

	public void SetFrozen(bool value)
	{
		frozen = value;
	}

	public bool GetHidden()
	{
		return hidden;
	}

	public void SetHidden(bool value)
	{
		hidden = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public bool GetSelected()
	{
		return selected;
	}

	public void SetSelected(bool value)
	{
		selected = value;
	}

	public bool GetPrintable()
	{
		return printable;
	}

	public void SetPrintable(bool value)
	{
		printable = value;
	}

	public int GetWeight()
	{
		return weight;
	}

	public void SetWeight(int value)
	{
		weight = value;
	}

	public int GetMode()
	{
		return mode;
	}

	public void SetMode(int value)
	{
		mode = value;
	}

	public string GetLabel10()
	{
		return label;
	}

	public void SetLabel7(string value)
	{
		label = value;
	}

	public string GetDescription()
	{
		return description;
	}

	public void SetDescription(string value)
	{
		description = value;
	}

	/// <summary>
	/// The reads run in a fixed order: a string, two ints, four doubles, seven ints taken as
	/// booleans, two ints and three strings. Moving or removing a read shifts every field after it.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		SetText(ReadUnicodeString(codePageSettings));
		SetIndex(ReadInt32());
		SetLength(ReadInt32());
		SetScale(ReadDouble());
		SetOffset(ReadDouble());
		SetThickness(ReadDouble());
		SetScale6(ReadDouble());
		// Any nonzero int gives true, not only 1.
		SetVisible(ReadInt32() != 0);
		SetLocked(ReadInt32() != 0);
		SetFrozen(ReadInt32() != 0);
		SetHidden(ReadInt32() != 0);
		SetEnabled(ReadInt32() != 0);
		SetSelected(ReadInt32() != 0);
		SetPrintable(ReadInt32() != 0);
		SetWeight(ReadInt32());
		SetMode(ReadInt32());
		// The first of these strings goes to the label that GetLabel10 returns, and the second
		// goes to the base class through SetLabel.
		SetLabel7(ReadUnicodeString(codePageSettings));
		SetLabel(ReadUnicodeString(codePageSettings));
		SetDescription(ReadUnicodeString(codePageSettings));
	}
}
