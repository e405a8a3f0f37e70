/// <summary>
/// Pie chart type that reports Pie3D as both its chart kind and its series kind.
/// </summary>
internal sealed class Pie3DSeriesKind : PieChartType {
    public Pie3DSeriesKind() {
    }
    internal override OpaqueKind GetChartKind() {
        return OpaqueKind.Pie3D;
    }
    internal override ZenbeMex.Drawing.Charts.ChartSeriesType GetSeriesKind() {
        return ZenbeMex.Drawing.Charts.ChartSeriesType.Pie3D;
    }
}
