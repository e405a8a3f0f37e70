/// <summary>
/// Exposes style settings kept in the inherited bhwz format record and marks each changed property
/// through bhxb.
/// </summary>
internal sealed class CellStyleProxy : ValueSettings
{
	private FormatFlags2 GetFormat()
	{
		FormatFlags2 topt = (FormatFlags2)base.bhwz;
		return topt;
	}

	public override ValueKind7 Kind()
	{
		return ValueKind7.Style;
	}

	internal override void ApplyDefaults()
	{
		// Defaults are applied only when bhww is set; the two sizes go through UnitConverter3.mtc
		// and the number format is taken from bhww.
		if (base.bhww != null)
		{
			base.bhwy = -2134900416;
			base.bhxb(PropertyId.NumberFormat);
			base.bhwz.bgom = UnitConverter3.mtc(base.bhww.albt());
			base.bhwz.bgon = UnitConverter3.mtc(base.bhww.albx());
			GetFormat().VerticalAlign = 5;
			GetFormat().FontName = StringPool.Lookup(-187721598);
			GetFormat().bgos = base.bhww.akyl();
			GetFormat().NumberFormat = base.bhww.alac().opo();
			base.bhwx = StatusCodes.axpd;
		}
	}

	public string GetFontName()
	{
		// Reads and writes the format's NumberFormat property, and the setter marks
		// PropertyId.NumberFormat as changed.
		string value = GetFormat().NumberFormat;
		return value;
	}

	public void SetFontName(string value)
	{
		GetFormat().NumberFormat = value;
		base.bhxb(PropertyId.NumberFormat);
	}

	public Flag GetHiddenFlag()
	{
		// The flag is stored inverted: Yes is saved as false and read back as Yes.
		if (this.bhwz.bgow(FlagId.Hidden) == false)
			return Flag.Yes;
		else
			return Flag.No;
	}

	public void SetHiddenFlag(Flag value)
	{
		bhwz.bgow(FlagId.Hidden, value == Flag.No);
		bhxb(PropertyId.Protection);
	}

	public bool GetWrapText()
	{
		bool value = this.bhwz.bgow(FlagId.WrapText);
		return value;
	}

	public void SetWrapText(bool value)
	{
		bhwz.bgow(FlagId.WrapText, value);
		bhxb(PropertyId.Protection);
	}
}
