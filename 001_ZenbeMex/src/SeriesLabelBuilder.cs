/*
 * Maps a packet index of a chart series to an array of hey entries. The builder dispatches on the
 * series kind returned by fdxp. The bar and scatter paths ask fdyb for an entry built from the
 * value and category tables. The line and area paths walk every point and keep those at the
 * packet's index. Pie series, and scatter series whose faos check is false, produce an empty
 * array.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class SeriesLabelBuilder {
    private readonly ZenbeMex.Drawing.Charts.ChartSeries mSeries;

    private readonly bool mAllowIntermediateValues;

    internal SeriesLabelBuilder(ZenbeMex.Drawing.Charts.ChartSeries series, bool allowIntermediateValues) {
        mSeries = series;
        mAllowIntermediateValues = allowIntermediateValues;
    }

    internal hey[] GetDataPoints(int packetIndex, bool continueUntilNextPacket) {
        switch (mSeries.fdxp()) {
            case KaKind.Bar:
                return GetBarPoints(packetIndex);
            case KaKind.Line:
            case KaKind.Area:
                return GetLinePoints(packetIndex, continueUntilNextPacket);
            case KaKind.Scatter:
                if (mSeries.fdxw().faos())
                    return GetScatterPoints(packetIndex);
                else
                    return new hey[0];
            case KaKind.Pie:
                return new hey[0];
            default:
                // Other kinds get a single entry that uses the packet index in both of its first
                // two positions.
                return new hey[] { new hey(packetIndex, packetIndex, 0, false) };
        }
    }

    private hey[] GetBarPoints(int packetIndex) {
        ChartCacheTable values = mSeries.fdxa().elpt();
        ChartCacheTable categories = mSeries.fdxb().elpt();
        roz.rpa entry = mSeries.fdyb().dtag(values, categories, packetIndex);
        if (entry == null)
            return new hey[0];
        // Five entries: the first at dtaq + 4 * dtao and the rest at dtar + 1 to 4 + 4 * dtao.
        // Example: dtaq 0, dtar 0 and dtao 2 give 8, 9, 10, 11 and 12.
        return new hey[] {
            new hey((entry.dtaq() + 4 * entry.dtao()), packetIndex, 0, false),
            new hey((entry.dtar() + 1 + 4 * entry.dtao()), packetIndex, -1, !entry.dtas()),
            new hey((entry.dtar() + 2 + 4 * entry.dtao()), packetIndex, -1, !entry.dtas()),
            new hey((entry.dtar() + 3 + 4 * entry.dtao()), packetIndex, -1, !entry.dtas()),
            new hey((entry.dtar() + 4 + 4 * entry.dtao()), packetIndex, -1, !entry.dtas()),
        };
    }

    private hey[] GetLinePoints(int packetIndex, bool continueUntilNextPacket) {
        ChartCacheTable seriesData = mSeries.fdxa().elpt();
        var points = mSeries.fdyb().dtah(seriesData);

        // Associate the points with category indices.
        var pointsWithIndices = new System.Collections.Generic.List<hey>();
        int currentPointIndex = packetIndex;
        foreach (var point in points) {
            // Points with a smaller index are skipped, and one with a larger index ends the walk,
            // unless continueUntilNextPacket is set and nothing has been collected yet; in that
            // case the walk moves on to that index.
            if (point.dtbw() < currentPointIndex)
                continue;
            if (point.dtbw() > currentPointIndex) {
                if (!continueUntilNextPacket || pointsWithIndices.Count > 0)
                    break;
                // Example: point indices 1, 3, 3, 4 with packet 2 give nothing without the flag;
                // with the flag they give both points at index 3 and stop at 4.
                currentPointIndex = point.dtbw();
            }
            pointsWithIndices.Add(new hey(point.dtbu(), currentPointIndex, point.dtbv(), false));
        }

        return pointsWithIndices.ToArray();
    }

    private hey[] GetScatterPoints(int packetIndex) {
        ChartCacheTable values = mSeries.fdxa().elpt();
        ChartCacheTable categories = mSeries.fdxb().elpt();

        // The cast runs before the null check, so a value of another type throws
        // InvalidCastException even when no error entry exists.
        SingleLevelSeriesValues yValue = (SingleLevelSeriesValues)values[packetIndex];
        roz.rpa yError = mSeries.fdyb().dtah(values, categories, packetIndex);
        if (yError == null)
            return new hey[0];

        // Example: dtap 5 and dtao 3 give 4 when intermediate values are allowed and 3 otherwise.
        int maxPointIndex = mAllowIntermediateValues ? yError.dtap() - 1 : yError.dtao();

        return new hey[] { new hey(maxPointIndex, packetIndex, yValue.bcnf() - 1, !yError.dtas()) };
    }
}
