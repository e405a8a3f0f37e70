/*
 * Chart insertion contract. InsertChart returns a chart Shape placed through a DocumentBuilder
 * using relative positions, size and a wrap type. The other two members create a ChartPartBuilder
 * and apply a chart type to it at an index.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal interface IChartInserter
{
  Shape InsertChart(ChartType chartType, ChartStyle chartStyle, RelativeHorizontalPosition horizontalPosition, double left, RelativeVerticalPosition verticalPosition, double top, double width, double height, WrapType wrapType, DocumentBuilder builder);

  ChartPartBuilder CreateChartBuilder(ChartType chartType, Document document);

  void ApplyChartType(ChartPartBuilder builder, ChartType chartType, int index);
}
