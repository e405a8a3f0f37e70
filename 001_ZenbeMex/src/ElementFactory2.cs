/*
 * Maps an OpaqueKind to a newly created chart element of the matching class, returned as a
 * ChartContext. Each call builds a fresh instance, and sixteen kinds are handled.
 */
using System;

/// <summary>
/// Creates chart elements by their kind.
/// </summary>
internal static class ElementFactory2
{
	internal static ChartContext CreateElement(OpaqueKind kind)
	{
		switch (kind)
		{
			case OpaqueKind.AreaChartSeries: return new AreaChartSeries();
			case OpaqueKind.ChartSeriesBinding: return new ChartSeriesBinding();
			case OpaqueKind.ChartSeriesBase: return new ChartSeriesBase();
			case OpaqueKind.Line3DSeries: return new Line3DSeries();
			case OpaqueKind.StockChartSeries: return new StockChartSeries();
			case OpaqueKind.ChartElement5: return new ChartElement5();
			case OpaqueKind.SourceNode3: return new SourceNode3();
			case OpaqueKind.PieChartType: return new PieChartType();
			case OpaqueKind.Pie3DSeriesKind: return new Pie3DSeriesKind();
			case OpaqueKind.ChartElement9: return new ChartElement9();
			case OpaqueKind.ChartSeriesNode: return new ChartSeriesNode();
			case OpaqueKind.ChartSeriesFormat: return new ChartSeriesFormat();
			case OpaqueKind.PieSeriesOptions: return new PieSeriesOptions();
			case OpaqueKind.ChartElement13: return new ChartElement13();
			case OpaqueKind.Surface3DChartSeries: return new Surface3DChartSeries();
			case OpaqueKind.BubbleSeriesOptions: return new BubbleSeriesOptions();
			// Any kind outside the sixteen cases throws ArgumentException rather than returning
			// null.
			default:
				throw new ArgumentException(StringTable2.Lookup(-2076765213));
		}
	}
}
