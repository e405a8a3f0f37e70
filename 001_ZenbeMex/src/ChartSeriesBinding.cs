/*
 * Area chart series whose reported type follows the grouping from bbsk().bivq(): percent-stacked
 * and stacked map to their 3D area variants, and any other value maps to Area3D. It also reads the
 * stored axis id, resolves the crossing axis from it, and gets or sets the gap-depth attribute.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class ChartSeriesBinding : AreaChartSeries, AxisHost, IChartAxisPair
{
	public ChartSeriesBinding()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override OpaqueKind GetSeriesKind()
	{
		return OpaqueKind.Area;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ChartSeriesType GetSeriesType()
	{
		switch (bbsk().bivq())
		{
			case Phase.PercentStacked:
				return ChartSeriesType.Area3DPercentStacked;
			
			case Phase.Stacked:
				return ChartSeriesType.Area3DStacked;
		}
		return ChartSeriesType.Area3D;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetMinimumValue()
	{
		object value;
		value = bbsk().bivn(AttributeKind.AxisId);
		// An unset axis id is reported as -1, and GetCrossingAxis then passes -1 to cylk.
		if (value == null)
		{
			return -1;
		}
		return (int) value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ChartAxis GetCrossingAxis()
	{
		return bbsa().cylk(GetMinimumValue());
	}

	internal int GetGap()
	{
		return (int) bbsk().bivn(AttributeKind.GapDepth);
	}

	internal void SetGap(int value)
	{
		bbsk().bivn(AttributeKind.GapDepth, value);
	}
}
