/// <summary>
/// Row option built with the value kinds cjdg and cjdf. Applying a value sets the row's
/// AllowBreakAcrossPages to that value's cjki result against cjdf.
/// </summary>
internal sealed class RowBreakAcrossPagesOption : FilteredSelector
{
	internal RowBreakAcrossPagesOption()
		: base(StringTable2.Lookup(-2076432361), false, ValueKind3.cjdf, ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.cjdg, ValueKind3.cjdf }))
	{
	}

	internal override void ApplyToRow(EvalResult aValue, ZenbeMex.Tables.Row aDest)
	{
		ValueKind3 qhil = aValue.abbo();
		aDest.RowFormat.AllowBreakAcrossPages = qhil.cjki(ValueKind3.cjdf);
	}
}
