/// <summary>
/// Declares building a chart shape from a chart type, style, horizontal and vertical positions,
/// size, wrap type and a builder; creating a chart container for a document; and applying a chart
/// type with an int style to a container.
/// </summary>
internal interface IChartFactory
{
	ZenbeMex.Drawing.Shape CreateChartShape(ZenbeMex.Drawing.Charts.ChartType chartType, ZenbeMex.Drawing.Charts.ChartStyle chartStyle, ZenbeMex.Drawing.RelativeHorizontalPosition horizontalPosition, double left, ZenbeMex.Drawing.RelativeVerticalPosition verticalPosition, double top, double width, double height, ZenbeMex.Drawing.WrapType wrapType, ZenbeMex.DocumentBuilder builder);

	ChartContainer CreateChart(ZenbeMex.Drawing.Charts.ChartType chartType, ZenbeMex.Document document);

	void ApplyChart(ChartContainer container, ZenbeMex.Drawing.Charts.ChartType chartType, int style);
}
