/*
 * Estimates the main angle of dark-to-light edges in a coded rectangle with a Hough-style vote.
 * ScannerDetection walks outline segments row by row and finds dark pixels that have a lighter
 * pixel below them. For each one, DetectionComparison adds one vote per sampled angle to a flat
 * accumulator laid out as distance rows by angle columns. A SparseRowMap carries the dark columns
 * of a segment's last row across into the next segment. Bucketize keeps the strongest cells and
 * decodes their angle and distance, CalcThreshold reduces those angles to an outlier-trimmed mean,
 * and GetConfidence returns whatever SetThreshold last stored.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed class HoughLineDetector : RasterChangeTracker
{
    /// <summary>
    /// Index i of these tables stands for the angle -45 + 0.2 * i degrees.
    /// </summary>
    private static readonly double[] SinTab;
    private static readonly double[] CosTab;
    /// <summary>
    /// Number of sampled angles, which is also the column count of each accumulator row.
    /// </summary>
    private static readonly int NumAngles;
    /// <summary>
    /// Negated width of the coded rectangle. Subtracting it adds the width to each distance, which
    /// lifts the negative x·sin term so that values for points inside the rectangle stay
    /// non-negative; Bucketize adds it back.
    /// </summary>
    private readonly double _deltaY;
    private double _threshold;

    static HoughLineDetector()
    {
        double minAngle = -45;

        var sinList = new List<double>();
        var cosList = new List<double>();

        // The count comes from the same double stepping that DetectionComparison repeats, so both
        // loops visit as many angles as the tables hold.
        var numAngCount = 0;

        for (var angle = minAngle; angle <= 45; angle += 0.2)
        {
            numAngCount++;

            var theta = angle * Math.PI / 180; // radians

            sinList.Add(Math.Sin(theta));
            cosList.Add(Math.Cos(theta));
        }

        SinTab = sinList.ToArray();
        CosTab = cosList.ToArray();

        NumAngles = numAngCount;
    }

    public HoughLineDetector(RasterCanvas canvas, Rectangle codedRectangle)
        : base(canvas, codedRectangle)
    {
        var codedRectF = GetCodedRect();
        _deltaY = -codedRectF.Width;
    }

    public double GetConfidence()
    {
        return _threshold;
    }

    private void SetThreshold(double positions)
    {
        _threshold = positions;
    }

    protected override bool IsRowScanEnabled()
    {
        return true;
    }

    protected override bool IsEdgeScanEnabled()
    {
        return true;
    }

    /// <summary>
    /// A packed RGB pixel counts as dark when its luma 0.299 R + 0.587 G + 0.114 B is below 140.
    /// Pure red 0xFF0000 gives 76.2 and is dark; white gives 255 and is not.
    /// </summary>
    private static bool EvalPixel(int val)
    {
        return (((val >> 16) & 0xff) * 0.299 + ((val >> 8) & 0xff) * 0.587 + (val & 0xff) * 0.114 < 140);
    }

    /// <summary>
    /// Finds the median angle and a spread equal to the square root of the squared deviations
    /// divided by a fixed 20. It then returns the mean of the angles lying within three spreads of
    /// the median. For angles 1, 2, 3 the median is 2 and the spread is sqrt(2/20) ≈ 0.32, so only
    /// 2 lies within 0.95 and the result is 2. An empty array throws at the median lookup.
    /// </summary>
    private static double CalcThreshold(HoughCell[] maxBuckets)
    {
        var n = maxBuckets.Length;
        var sampleList = new List<double>(n);
        foreach (var maxBucket in maxBuckets)
        {
            sampleList.Add(maxBucket.GetAngle());
        }

        sampleList.Sort();
        double sampleMidVal;
        if (maxBuckets.Length % 2 != 0)
        {
            sampleMidVal = sampleList[maxBuckets.Length / 2];
        }
        else
        {
            sampleMidVal = (sampleList[maxBuckets.Length / 2] + sampleList[maxBuckets.Length / 2 - 1]) / 2;
        }

        var sum = 0d;
        foreach (var maxBucket in maxBuckets)
        {
            sum += (maxBucket.GetAngle() - sampleMidVal) * (maxBucket.GetAngle() - sampleMidVal);
        }

        sum = Math.Sqrt(sum / 20);

        var retSum = 0d;
        var pos = 0;

        foreach (var maxBucket in maxBuckets)
        {
            if (Math.Abs(maxBucket.GetAngle() - sampleMidVal) <= 3 * sum)
            {
                retSum += maxBucket.GetAngle();
                pos = pos + 1;
            }
        }

        retSum /= pos;

        return retSum;
    }

    /// <summary>
    /// Keeps the maxBucketNumber cells with the most votes, sorted in descending order. A value
    /// enters only if it beats the current smallest, then moves up while it is strictly larger than
    /// its neighbour, so on ties the earlier index stays ahead. Cells that never receive a value
    /// keep index 0 and decode to -45 degrees.
    /// </summary>
    private HoughCell[] Bucketize(int maxBucketNumber, IList<int> accum)
    {
        int buckNumAng;
        var buckMaxArray = new HoughCell[maxBucketNumber];
        for (buckNumAng = 0; buckNumAng < maxBucketNumber; buckNumAng++)
        {
            buckMaxArray[buckNumAng] = new HoughCell();
        }

        HoughCell tempBucket;
        int j;
        int maxDeltaY;
        const double minAngle = -45;

        var sizeOfAccum = accum.Count;
        for (buckNumAng = 0; buckNumAng < sizeOfAccum; buckNumAng++)
        {
            tempBucket = buckMaxArray[maxBucketNumber - 1];
            if (accum[buckNumAng] > tempBucket.GetVotes())
            {
                // put found value into Bucket
                tempBucket.SetVotes(accum[buckNumAng]);
                tempBucket.SetIndex(buckNumAng);

                // Sorting the utilised buckets
                for (j = maxBucketNumber - 1; j > 0; j--)
                {
                    if (buckMaxArray[j].GetVotes() <= buckMaxArray[j - 1].GetVotes())
                    {
                        break;
                    }

                    tempBucket = buckMaxArray[j];
                    buckMaxArray[j] = buckMaxArray[j - 1];
                    buckMaxArray[j - 1] = tempBucket;
                }
            }
        }

        for (buckNumAng = 0; buckNumAng < maxBucketNumber; buckNumAng++)
        {
            tempBucket = buckMaxArray[buckNumAng];
            // The flat index splits into a distance row and an angle column: 3 * NumAngles + 225
            // gives row 3 and angle -45 + 0.2 * 225 = 0.
            maxDeltaY = tempBucket.GetIndex() / NumAngles;
            var quOffset = tempBucket.GetIndex() - maxDeltaY * NumAngles;
            tempBucket.SetAngle(minAngle + 0.2 * quOffset);
            // Adding _deltaY removes the width that was added when voting.
            tempBucket.SetDistance(maxDeltaY + _deltaY);
        }

        return buckMaxArray;
    }

    /// <summary>
    /// Each segment's points are packed row-major with the segment's width as stride. Coordinates
    /// passed to DetectionComparison are relative to the coded rectangle's top-left corner.
    /// </summary>
    private void ScannerDetection(IEnumerable<PolygonOutline> codedImg, IList<int> accum)
    {
        int tempY;
        int x;
        int maxX;
        bool isFirstSegment;

        var xRangeCounter = new SparseRowMap();
        var codedRect = GetCodedRect();

        var codedRectangle = codedRect.Location;

        foreach (var temp in codedImg)
        {
            var aSegment = temp;
            int deltaX;

            var aSegmentRect = aSegment.Bounds();
            var segmentLocation = aSegmentRect.Location;
            deltaX = aSegmentRect.Width;

            tempY = aSegmentRect.Height;
            // A segment is first or last when its top or bottom edge lines up with the coded
            // rectangle.
            isFirstSegment = aSegmentRect.Top == codedRectangle.Y;

            var isLastSegment = aSegmentRect.Bottom == codedRect.Bottom;
            // In the last segment the final row has no row below it in the data, so scanning stops
            // one row early.
            maxX = isLastSegment ? tempY - 1 : tempY;

            int y;
            for (y = 0; y < maxX; y++)
            {
                if (y == 0 && !isFirstSegment)
                {
                    // the line '-1' of this segment
                    // should be studied in the line '0' of previous one
                    xRangeCounter.SelectRow(segmentLocation.Y - 1);
                    for (var i = 0; i < deltaX; i++)
                    {
                        if (xRangeCounter.ContainsColumn(i + segmentLocation.X))
                        {
                            // A vote is cast at row y - 1, the previous segment's last row, when a
                            // column marked dark there has a light pixel directly below it.
                            if (!EvalPixel(aSegment.Points()[y * deltaX + i]))
                            {
                                DetectionComparison(i + segmentLocation.X - codedRectangle.X, y - 1 + segmentLocation.Y - codedRectangle.Y, accum);
                            }
                        }
                    }
                }

                // We will make study only if this segment's line was its end
                if (!isLastSegment && y == maxX - 1)
                {
                    // The map is keyed by absolute row, so the next segment finds this row at its
                    // own top minus one.
                    xRangeCounter.SelectRow(y + segmentLocation.Y);
                    for (x = 0; x < deltaX; x++)
                    {
                        //
                        // we accumulate all the 'black' pixels of the last line to find
                        // probable cut line
                        if (EvalPixel(aSegment.Points()[y * deltaX + x]))
                        {
                            // AddColumn uses Dictionary.Add, so a column may be added only once
                            // per row.
                            xRangeCounter.AddColumn(x + segmentLocation.X);
                        }
                    }
                }
                else
                {
                    // Scanning of the data of each segment
                    for (x = 0; x < deltaX; x++)
                    {
                        // A vote needs a dark pixel with a light one right below it. y + 1 stays
                        // in range because a non-last segment's final row goes to the branch above
                        // and the last segment stops one row early.
                        if (EvalPixel(aSegment.Points()[y * deltaX + x]) && !EvalPixel(aSegment.Points()[(y + 1) * deltaX + x]))
                        {
                            DetectionComparison(x + segmentLocation.X - codedRectangle.X, y + segmentLocation.Y - codedRectangle.Y, accum);
                        }
                    }
                }
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // DetectionComparison brings the selected vote to the buckets
    ////////////////////////////////////////////////////////////////////////////////////////
    private void DetectionComparison(int deltaX, int detectorOffsetY, IList<int> accum)
    {
        var minAngle = -45d;
        for (var detectionOffsetAngle = 0; minAngle <= 45; detectionOffsetAngle++)
        {
            // Each angle's distance y·cos − x·sin is shifted by the width and rounded by
            // Convert.ToInt32, which rounds halves to even. The accumulator must hold (row + 1) ·
            // NumAngles entries for the largest row reached.
            var maxLog = Convert.ToInt32(detectorOffsetY * CosTab[detectionOffsetAngle] - deltaX * SinTab[detectionOffsetAngle] - _deltaY);

            // Accumulate in bucket
            var index = maxLog * NumAngles + detectionOffsetAngle;
            accum[index] = accum[index] + 1;

            // Stepping exactly as the static constructor does keeps detectionOffsetAngle within 0
            // to NumAngles − 1.
            minAngle += 0.2;
        }
    }

    /// <summary>
    /// One kept accumulator cell: its vote count, its flat accumulator index, and the angle and
    /// distance decoded from that index.
    /// </summary>
    private sealed class HoughCell
    {
        private int _values;
        private int _offset;
        private double _angle;
        private double _y;

        public int GetVotes()
        {
            return _values;
        }

        public void SetVotes(int values)
        {
            _values = values;
        }

        public int GetIndex()
        {
            return _offset;
        }

        public void SetIndex(int offset)
        {
            _offset = offset;
        }

        public double GetAngle()
        {
            return _angle;
        }

        public void SetAngle(double angle)
        {
            _angle = angle;
        }

        public double GetDistance()
        {
            return _y;
        }

        public void SetDistance(double y)
        {
            _y = y;
        }
    }

    /// <summary>
    /// Sets of column numbers per row, with one current row. SelectRow creates an empty row the
    /// first time and makes it current.
    /// </summary>
    private sealed class SparseRowMap
    {
        private readonly Dictionary<int, Dictionary<int, object>> _dict = new Dictionary<int, Dictionary<int, object>>();
        private Dictionary<int, object> _dictline;

        public void SelectRow(int hv)
        {
            if (_dict.ContainsKey(hv))
            {
                _dictline = _dict[hv];
                return;
            }

            _dictline = new Dictionary<int, object>();
            _dict.Add(hv, _dictline);
        }

        public void AddColumn(int px)
        {
            _dictline.Add(px, null);
        }

        public bool ContainsColumn(int px)
        {
            // No column is present before any row has been selected.
            if (_dictline == null) return false;
            return _dictline.ContainsKey(px);
        }
    }
}
