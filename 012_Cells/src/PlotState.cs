/// <summary>
/// Holds a pending flag and a workbook-bound CellFormat7 whose font GetSnapshot returns.
/// </summary>
internal sealed class PlotState
{
	internal bool hasPending;

	internal CellFormat7 provider;

	internal PlotState(Workbook3 workbook)
	{
		provider = new CellFormat7(workbook);
	}

	internal FontSpec GetSnapshot()
	{
		return provider.GetFont();
	}
}
