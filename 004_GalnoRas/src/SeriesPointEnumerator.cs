/*
 * Exposes the points of an Aspose.Cells chart series for non-generic enumeration. Each enumeration
 * reads the series' Points collection as it is at that moment.
 */
using System.Collections;
using System.Diagnostics;

using Aspose.Cells;
using Aspose.Cells.Charts;

internal sealed class SeriesPointEnumerator : IEnumerable
{
    [DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Series series;

    internal SeriesPointEnumerator(Series series)
    {
        this.series = series;
    }

    IEnumerator IEnumerable.GetEnumerator() => this.series.Points.GetEnumerator();
}
