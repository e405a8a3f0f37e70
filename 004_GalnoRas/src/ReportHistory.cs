/*
 * Keeps a bounded, oldest-first queue of indexing reports whose limit is read from the index
 * settings on each add. GetReports returns a snapshot array in insertion order.
 */
using GalnoRas.Search.Common;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ReportHistory
{
    private readonly GalnoRas.Search.IndexSettings query;
    private readonly Queue<GalnoRas.Search.Common.IndexingReport> report = new Queue<GalnoRas.Search.Common.IndexingReport>();

    public ReportHistory(GalnoRas.Search.IndexSettings storage)
    {
        query = storage;
    }
    public GalnoRas.Search.Common.IndexingReport[] GetReports()
    {
        var array = new GalnoRas.Search.Common.IndexingReport[report.Count];
        int i = 0;
        foreach (GalnoRas.Search.Common.IndexingReport item in report)
        {
            array[i] = item;
            i++;
        }
        return array;
    }
    public void AddReport(ProcessingMetrics metrics)
    {
        // Trims down to one below the limit to leave room for the new report; for example, with a
        // limit of 3 and 3 stored, one is dropped and the new one makes 3 again. A limit of 0 or
        // less empties the queue entirely.
        while (report.Count > 0 && report.Count >= query.MaxIndexingReportCount)
        {
            report.Dequeue();
        }
        // With a non-positive limit nothing is stored.
        if (query.MaxIndexingReportCount > 0)
        {
            var item = new GalnoRas.Search.Common.IndexingReport(metrics.Count(), metrics.Offset(), metrics.Ratio(), metrics.Priority(), metrics.Size(), metrics.Started(), metrics.Finished(), metrics.Tags(), metrics.GetAllowedItems(), metrics.GetBlockedItems(), metrics.GetPendingItems());
            report.Enqueue(item);
        }
    }
}
