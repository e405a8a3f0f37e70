/// <summary>
/// Cell entry whose kind is Export, carrying summary and details flags.
/// </summary>
internal sealed class ExportOptions3 : CellEntry
{
	public override ItemKind3 Kind()
	{
		return ItemKind3.Export;
	}

	internal bool ShowSummary;

	internal bool ShowDetails;
}
