/// <summary>
/// Typed accessors over session-held chart options. Each method fetches one option key through the
/// base class and casts the result to its expected type, so a stored value of another type makes
/// the cast throw.
/// </summary>
internal sealed class ChartFormatOptions : ChartOptionsBase
{
	public ChartFormatOptions(Session2 session)
		: base(session) { }

	internal ChartFormatInfo GetChartFormat()
	{
		return (ChartFormatInfo)Fetch(OptionKey.ChartFormat);
	}

	internal bool HasAxis()
	{
		return (bool)Fetch(OptionKey.HasAxis);
	}

	internal bool HasLegend()
	{
		return (bool)Fetch(OptionKey.HasLegend);
	}

	public string GetTitle()
	{
		return (string)Fetch(OptionKey.Title);
	}

	internal ChartPartInfo GetPlotArea()
	{
		return (ChartPartInfo)Fetch(OptionKey.PlotArea);
	}

	internal ChartPartInfo GetDataTable()
	{
		return (ChartPartInfo)Fetch(OptionKey.DataTable);
	}
}
