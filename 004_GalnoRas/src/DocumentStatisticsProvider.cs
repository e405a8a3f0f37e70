/*
 * Builds document statistics for a diagram, filling in only the page count, which is read from the
 * loader's pages each time ComputeStatistics runs.
 */
using GalnoRas.Metadata.Formats.Document;

internal sealed class DocumentStatisticsProvider : DocumentStatisticsProvider2
{
    private readonly DiagramLoader4 diagramLoader;

    public DocumentStatisticsProvider(DiagramLoader4 vsdmDocument)
    {
        diagramLoader = vsdmDocument;
    }

    protected override DocumentStatistics ComputeStatistics()
    {
        var statistics = new DocumentStatistics();
        statistics.SetPageCount(diagramLoader.GetValue().Pages.Count);
        return statistics;
    }
}
