/// <summary>
/// Lists 26 chart element kinds with explicit values 0 through 25, with no gaps or duplicates. Each
/// value names exactly one kind, and default(ChartElementKind) is Gridlines.
/// </summary>
internal enum ChartElementKind
{
    Gridlines = 0,

    PolarPlaneGridlines = 1,

    FilledRadarSeries = 2,

    PolarPlaneAxes = 3,

    PieChartSeries = 4,

    AreaChartSeries = 5,

    BarChartSeries = 6,

    SurfaceChartSeries = 7,

    Line3DChartSeries = 8,

    Ordinate = 9,

    DataTable3D = 10,

    Abscissa = 11,

    DataTable2D = 12,

    ZAxis = 13,

    ErrorBars = 14,

    Other = 15,

    Line2DChartSeries = 16,

    DropLines = 17,

    HiLowLines = 18,

    UpDownBars = 19,

    ForegroundMarkers = 20,

    SeriesDataLabels = 21,

    OrdinateDataLabels = 22,

    AbscissaDataLabels = 23,

    TrendLines = 24,

    TrendLinesDataLabels = 25
}
