/// <summary>
/// Holds save settings for a format chosen at construction, plus a mode whose setter raises
/// Changed, a dirty flag and an owner. CopyFrom takes Changed, mode and dirty from another
/// FormatOptions, leaving owner unchanged.
/// </summary>
internal sealed class FormatOptions : SaveOptions
{
	internal bool Changed;

	private bool dirty;

	private FormatCode owner;

	internal FlagValue mode = FlagValue.Default;

	public FormatOptions()
	{
		barr = DocumentFormat.Ods;
	}

	public FormatOptions(DocumentFormat format)
	{
		// Keeps Ots or enum values 59 and 60, which the unsigned subtraction maps into 0..1;
		// anything else becomes Ods.
		if (format == DocumentFormat.Ots || (uint)(format - 59) <= 1u)
		{
			barr = format;
		}
		else
		{
			barr = DocumentFormat.Ods;
		}
	}

	internal override SaveOptions Clone()
	{
		return new FormatOptions();
	}

	internal override void CopyFrom(SaveOptions source)
	{
		base.CopyFrom(source);
		if (source is FormatOptions)
		{
			FormatOptions options = (FormatOptions)source;
			Changed = options.Changed;
			mode = options.mode;
			dirty = options.dirty;
		}
	}

	public FlagValue GetMode()
	{
		return mode;
	}

	public void SetMode(FlagValue value)
	{
		mode = value;
		Changed = true;
	}

	public bool IsDirty()
	{
		return dirty;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	public FormatCode GetOwner()
	{
		return owner;
	}

	public void SetOwner(FormatCode value)
	{
		owner = value;
	}
}
