using ZenbeMex;

/// <summary>
/// Updates the conditional style that belongs to a table.
/// </summary>
internal class ConditionalStyleApplier : ConditionalStyleUpdaterBase
{
	protected override void ApplyToConditionalStyle(TableStyleOptions2 table)
	{
        ConditionalStyle cs = ConditionalStyleLookup.dbur(table);
		// Nothing happens when the table has no conditional style or the check fails.
		if (cs != null && cs.fcwk())
			cs.fcwj().eeky(efzt);
	}
}
