/*
 * Classifies a 3-D bar series into a chart series type and reads or writes a few series attributes
 * kept in the series data. SeriesType uses the series direction and its grouping. GetCrossingAxis
 * passes the integer from GetMinimumValue to the chart's axis lookup.
 */
using System;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartSeriesFormat : ChartSeriesNode, AxisHost, IChartAxisPair
{
	internal override OpaqueKind SeriesGroup()
	{
		return OpaqueKind.Bar3D;
	}

	internal override ChartSeriesType SeriesType()
	{
		ChoiceSetFour direction = GetSeriesData().GetDirection();
		Phase grouping;
		// Bar direction maps Percent and Stacked grouping to their stacked types and any other
		// grouping to plain Bar3D. Column also tells Clustered apart. Any direction other than Bar
		// or Column throws.
		switch (direction)
		{
		case ChoiceSetFour.Bar:
			grouping = GetSeriesData().GetGrouping();
			if (grouping == Phase.Percent)
			{
				return ChartSeriesType.Bar3DPercentStacked;
			}
			if (grouping == Phase.Stacked)
			{
				return ChartSeriesType.Bar3DStacked;
			}
			return ChartSeriesType.Bar3D;
		case ChoiceSetFour.Column:
			grouping = GetSeriesData().GetGrouping();
			switch (grouping)
			{
			case Phase.Stacked:
				return ChartSeriesType.Column3DStacked;
			case Phase.Percent:
				return ChartSeriesType.Column3DPercentStacked;
			case Phase.Clustered:
				return ChartSeriesType.Column3DClustered;
			default:
				return ChartSeriesType.Column3D;
			}
		default:
			throw new InvalidOperationException();
		}
	}

	/// <summary>
	/// Returns -1 when the GapDepth attribute is unset, so GetCrossingAxis then asks the chart for
	/// axis -1.
	/// </summary>
	public int GetMinimumValue()
	{
		object obj = GetSeriesData().GetAttribute(AttributeKind.GapDepth);
		if (obj != null)
		{
			return (int)obj;
		}
		return -1;
	}

	public ChartAxis GetCrossingAxis()
	{
		return GetChart().GetAxis(this.GetMinimumValue());
	}

	internal int GapWidth()
	{
		return (int)GetSeriesData().GetAttribute(AttributeKind.MarkerStyle);
	}

	internal void SetGapWidth(int value)
	{
		GetSeriesData().SetAttribute(AttributeKind.MarkerStyle, value);
	}

	internal Shape ParentShape()
	{
		return (Shape)GetSeriesData().GetAttribute(AttributeKind.ImageDataObj);
	}

	internal void SetParentShape(Shape value)
	{
		GetSeriesData().SetAttribute(AttributeKind.ImageDataObj, value);
	}
}
