/*
 * Keeps the most recent search reports, up to the configured maximum, and drops the oldest reports
 * first.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using System.Collections.Generic;

#nullable disable
internal sealed class SearchReportQueue
{
  private readonly IndexSettings settings;
  private readonly Queue<SearchReport> reports = new Queue<SearchReport>();

  public SearchReportQueue(IndexSettings indexSettings) => this.settings = indexSettings;

  public SearchReport[] GetReports()
  {
    // The copy is in insertion order, oldest first.
    SearchReport[] searchReportArray = new SearchReport[this.reports.Count];
    int num = 0;
    foreach (SearchReport searchReport in this.reports)
      searchReportArray[num++] = searchReport;
    return searchReportArray;
  }

  public void AddReport(SearchReport searchReport)
  {
    // With a maximum of 3 and 3 reports queued, one is removed before the new report is added. A
    // maximum of 0 or less empties the queue and adds nothing.
    while (this.reports.Count > 0 && this.reports.Count >= this.settings.MaxSearchReportCount)
      this.reports.Dequeue();
    if (this.settings.MaxSearchReportCount <= 0)
      return;
    this.reports.Enqueue(searchReport);
  }
}
