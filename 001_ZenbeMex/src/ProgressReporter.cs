/*
 * Converts item indexes or completion into a weighted score from WeightedScoreCalculator and
 * pushes it to an IDocumentOpener. Pushes are throttled to rises of at least 0.05. ReportItem does
 * nothing until SetTotal has received a positive count, and with no opener every call is a no-op.
 */
using System;

internal sealed class ProgressReporter
{
    private readonly IDocumentOpener opener;
    private readonly WeightedScoreCalculator calculator;
    private double lastReported;
    private int total;

    public ProgressReporter(IDocumentOpener documentOpener)
    {
        opener = documentOpener;
        calculator = new WeightedScoreCalculator();
        lastReported = 0.0;
    }

    internal void SetTotal(int count)
    {
        if (count > 0)
        {
            total = count;
        }
    }

    internal void ReportItem(int index, gjm stage)
    {
        if (opener == null || index < 0 || index >= total)
        {
            return;
        }

        // Indexes are zero-based: with total 4, index 0 gives 0.25 and index 3 gives 1.0.
        double fraction = (index + 1.0) / total;
        ReportProgress(fraction, stage);
    }

    internal void ReportComplete(gjm stage)
    {
        ReportProgress(1.0, stage);
    }

    private void ReportProgress(double fraction, gjm stage)
    {
        if (opener == null || fraction < 0.0 || fraction > 1.0)
        {
            return;
        }

        double score = calculator.ComputeScore(stage, fraction);
        // lastReported moves only on a push, so small rises accumulate until they reach 0.05, and
        // scores below it are dropped. Exceptions from SetScale are rethrown wrapped in avx.
        if (score - lastReported >= 0.05)
        {
            lastReported = score;
            try
            {
                opener.SetScale(score);
            }
            catch (Exception ex)
            {
                throw new avx(ex);
            }
        }
    }
}
