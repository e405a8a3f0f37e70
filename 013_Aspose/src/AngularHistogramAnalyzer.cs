/*
 * Estimates a skew angle in degrees for an image region by line voting. ProcessDeferred rents a
 * flat int histogram from the buffer pool. FillHistogram walks the edge strips and finds each dark
 * pixel whose lower neighbour is not dark, and AddVotes gives it one vote per tabulated angle.
 * FindMaxima keeps the 20 fullest bins and turns them back into angles, and FilterMaxima averages
 * the ones near their median. The sine and cosine tables are built once and shared by every
 * instance, and GetStore returns the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class AngularHistogramAnalyzer : RegionProcessor
{
    private const double angleMin = -45d;
    private const double angleMax = 45d;
    /// <summary>
    /// The angle grid runs from -45 to 45 in 0.2 degree steps, and the loops in the static
    /// constructor and AddVotes must step identically so that their counts agree.
    /// </summary>
    private const double angleStep = 0.2;

    private static readonly double[] _sines;
    private static readonly double[] _cosines;
    /// <summary>
    /// Number of tabulated angles and the column count of each histogram row; it is counted by the
    /// loop rather than computed from the range, so it follows the floating-point sums.
    /// </summary>
    private static readonly int _anglesCount;
    /// <summary>
    /// Subtracted in AddVotes, so each line distance is raised by GetShape().c() before it becomes
    /// a histogram row; FindMaxima adds it back into AdjustedIndex.
    /// </summary>
    private readonly double _offset;
    private double _skewAngle;

    static AngularHistogramAnalyzer()
    {
        double angle = angleMin;
        var lh = new List<double>();
        var rh = new List<double>();
        int anglesCount = 0;
        while (angle <= angleMax)
        {
            anglesCount++;
            double val = angle * Math.PI / 180;
            lh.Add(Math.Sin(val));
            rh.Add(Math.Cos(val));
            angle += angleStep;
        }

        _sines = lh.ToArray();
        _cosines = rh.ToArray();
        _anglesCount = anglesCount;            
    }

    /// <summary>
    /// Uses the whole bounds of the image; the cast throws InvalidCastException if the image is not
    /// a RasterImage2.
    /// </summary>
    public AngularHistogramAnalyzer(RasterImageBase image)
        : this(image, ((RasterImage2)image).Bounds())
    {
    }

    public AngularHistogramAnalyzer(RasterImageBase image, BlockRegion region)
        : base(image, region)
    {
        this._offset = -GetShape().c();
    }

    /// <summary>
    /// Hides the base GetStore and returns the angle set by the last ProcessDeferred, or 0 before
    /// any run.
    /// </summary>
    public new double GetStore()
    {
        return _skewAngle;
    }

    /// <summary>
    /// Set angle of skew in degrees.
    /// </summary> 
    private void SetSkewAngle(double angle)
    {
        _skewAngle = angle;
    }

    protected override bool CanShortCircuit()
    {
        return true;
    }

    protected override bool SkipStore()
    {
        return true;
    }

    protected override void ProcessDeferred(Factory<IEnumerable<EdgeSource>> edgesFactory)
    {
        Bitmap3 size = GetShape().GetSize();
        // Number of histogram rows, one per possible shifted line distance: twice the sum of the
        // region's width and v().
        int angCount = 2 * (size.GetWidth() + size.v());
        var bufferPool = base.GetStore().GetBufferPool();
        // Flat histogram of angCount rows by _anglesCount columns, indexed as row * _anglesCount +
        // angle index to match AddVotes.
        BufferSegment<int> skewHistogramHolder = bufferPool.c<int>(angCount * _anglesCount);
        try
        {
            IList<int> skewHistogram = skewHistogramHolder.d();
            
            // calculate skew angle
            FillHistogram(edgesFactory.Invoke(), skewHistogram);

            // The count of 20 must match the fixed divisor in FilterMaxima.
            PeakCandidate[] maxima = FindMaxima(20, skewHistogram);
            SetSkewAngle(FilterMaxima(maxima));
        }
        finally
        {
            if (skewHistogramHolder != null)
            {
                // The rented segment is disposed even when voting or the peak search throws.
                skewHistogramHolder.Dispose();
            }
        }
    }

    /// <summary> 
    /// Compares color of the pixel to the threshold value. 
    /// </summary> 
    /// <param name="color">pixel's color.</param> 
    /// <returns>determines whether color of the pixel corresponds to the black one.</returns> 
    private static bool IsBlack(int color)
    {
        // Luma of the RGB bytes in bits 16-23, 8-15 and 0-7 with weights 0.299, 0.587 and 0.114;
        // for example 0x808080 gives 128 and counts as black, while 0x909090 gives 144 and does
        // not.
        return ((color >> 0x10) & 0xFF) * 0.299 +
               ((color >> 0x8) & 0xFF) * 0.587 +
               ((color) & 0xFF) * 0.114 < 140;
    }

    /// <summary> 
    /// Apply 1-dimensianal minimal variance filter to the maximums. 
    /// </summary> 
    /// <param name="maximums">array of the maximums</param>
    /// <returns>mean value of the skew angle.</returns> 
    private static double FilterMaxima(PeakCandidate[] maximums)
    { 
        List<double> values = new List<double>(maximums.Length);

        // get array of angles
        foreach (PeakCandidate m in maximums)
        {
            values.Add(m.Angle());
        } 

        // sort array of skew angles
        values.Sort();

        // With an odd count the middle value is the median; with the 20 peaks used here, the else
        // branch averages values[9] and values[10].
        double medianSkew;

        // calculate median
        if (maximums.Length % 2 != 0)
        {
            medianSkew = values[maximums.Length / 2];
        }
        else
        {
            medianSkew = (values[maximums.Length / 2] + values[maximums.Length / 2 - 1]) / 2;
        }

        double sd = 0;

        // calculate standard deviation
        foreach (PeakCandidate m in maximums)
        {
            sd += (m.Angle() - medianSkew) * (m.Angle() - medianSkew);
        }

        // Root mean square distance from the median rather than the mean, divided by the fixed 20
        // and not by the array length.
        sd = Math.Sqrt(sd / 20);

        int valuesReal = 0;
        double meanSkew = 0;

        // filter skew angles
        foreach (PeakCandidate m in maximums)
        {
            // Keeps angles within three deviations of the median; if all peaks share one angle, sd
            // is 0 and every peak still passes because the test uses <=.
            if (Math.Abs(m.Angle() - medianSkew) <= 3 * sd)
            {
                meanSkew += m.Angle(); 
                valuesReal++;
            }                
        }

        // Mean of the kept angles only, so outliers outside the band do not move the result.
        meanSkew /= valuesReal;

        return meanSkew;
    }

    /// <summary>
    /// Partial insertion sort. maxima stays in descending vote order, and each bin that beats the
    /// weakest kept candidate replaces it and bubbles up. On a tie the earlier bin is kept, because
    /// the test is strict.
    /// </summary>
    private PeakCandidate[] FindMaxima(int count, IList<int> histogram)
    {
        int i;
        // Candidates start with zero votes, so a bin needs at least one vote to enter; a candidate
        // that is never filled keeps index 0 and is reported as -45 degrees.
        var maxima = new PeakCandidate[count];
        for (i = 0; i < count; i++)
        {
            maxima[i] = new PeakCandidate();
        }

        PeakCandidate min;
        int j, k;
        int skewHistCount = histogram.Count;

        // find local maximums
        for (i = 0; i < skewHistCount; i++)
        {
            min = maxima[count - 1];
            if (histogram[i] > min.Votes())
            {
                min.Votes(histogram[i]);
                min.Index(i);

                for (j = count - 1; j > 0 && maxima[j].Votes() > maxima[j - 1].Votes(); j--)
                {
                    min = maxima[j];
                    maxima[j] = maxima[j - 1];
                    maxima[j - 1] = min;
                }
            }
        }

        for (i = 0; i < count; i++)
        {
            min = maxima[i];
            // Splits the flat index into row k and angle column j1; for example, with 451 columns,
            // index 1128 gives k 2 and j1 226, an angle of -45 + 0.2 * 226 = 0.2 degrees.
            k = (int)(min.Index() / _anglesCount);
            int j1 = (int)(min.Index() - k * _anglesCount);
            min.Angle(((int)angleMin) + angleStep * j1);
            // Adding the shift undoes the one added in AddVotes, giving the line distance in
            // region coordinates.
            min.AdjustedIndex(k + this._offset);
        }

        return maxima;
    }

    /// <summary>
    /// Votes only where a dark pixel has a non-dark pixel directly below it. Strips are handled one
    /// at a time, and the last row of a strip cannot see the next row. Its dark columns are
    /// therefore saved in orderedMapBounds and checked against the first row of the following
    /// strip.
    /// </summary>
    private void FillHistogram(IEnumerable<EdgeSource> edges, IList<int> histogram)
    {
        var orderedMapBounds = new SparseRowSet();
        int i, j, anglesCount;
        bool isLastLine, isFirstLine;
        BlockRegion segm = GetShape();
        ColorBuffer tb = segm.GetLocation();
        foreach (EdgeSource m in edges)
        {
            ColorBuffer hub = m.lpf().GetLocation();
            segm = m.lpf();
            // Pixels per row of this strip's data, used as the row stride into m.d().
            anglesCount = segm.c();
            segm = m.lpf();
            int linesNum = segm.t();
            segm = m.lpf();
            // A strip whose B() equals the region's v() is the first one, with no earlier row to
            // compare against.
            isFirstLine = segm.B() == tb.v();
            segm = m.lpf();
            int i1 = segm.m();
            segm = GetShape();
            isLastLine = i1 == segm.m();
            if (isLastLine)
            {
                // In the final strip the last row has no row below, so the loop stops one row
                // early and j + 1 stays in range.
                linesNum--;
            }

            for (j = 0; j < linesNum; j++)
            {
                if (!isFirstLine && j == 0)
                {
                    // Row hub.v() - 1 is the last row of the previous strip, stored at the end of
                    // that strip's loop; the vote is cast at that row, hence j - 1.
                    orderedMapBounds.SelectRow(hub.v() - 1);
                    for (i = 0; i < anglesCount; i++)
                    {
                        if (orderedMapBounds.ContainsColumn(i + (int)hub.GetX()) && !IsBlack(m.d()[j * anglesCount + i]))
                        {
                            // Coordinates are made relative to the region's location tb before
                            // voting.
                            AddVotes(i + (int)hub.GetX() - tb.GetX(), j - 1 + (int)hub.v() - tb.v(), histogram);
                        }
                    }
                }

                if (!isLastLine && j == linesNum - 1)
                {
                    // Records this row under its absolute index so that the next strip can look it
                    // up; ContainsColumn answers false if no row was ever selected.
                    orderedMapBounds.SelectRow(hub.v() + j);
                    for (i = 0; i < anglesCount; i++)
                    {
                        if (IsBlack(m.d()[j * anglesCount + i]))
                        {
                            orderedMapBounds.AddColumn(i + (int)hub.GetX());
                        }
                    }
                }
                else
                {
                    for (i = 0; i < anglesCount; i++)
                    {
                        if (IsBlack(m.d()[j * anglesCount + i]) && !IsBlack(m.d()[(j + 1) * anglesCount + i]))
                        {
                            AddVotes(i + (int)hub.GetX() - tb.GetX(), j + (int)hub.v() - tb.v(), histogram);
                        }
                    }
                }
            }
        }
    }

    private void AddVotes(int x, int y, IList<int> histogram)
    {
        double angle = angleMin;
        int i = 0;
        while (angle <= angleMax)
        {
            // Signed distance of the line through (x, y) at angle i, rounded by Convert.ToInt32 to
            // the nearest integer with ties to even, then shifted by the region's c() value to
            // form a row index.
            int skew = Convert.ToInt32(y * _cosines[i] - x * _sines[i] - this._offset);
            // The row index must stay within 0 to angCount - 1 for the flat index to land in the
            // intended row.
            histogram[skew * _anglesCount + i]++;
            angle += angleStep;
            i++;
        }
    }

    /// <summary>
    /// Per-row sets of column indexes kept between strips; only the row chosen by SelectRow is read
    /// or written at a time.
    /// </summary>
    private sealed class SparseRowSet
    {
        private Dictionary<int, object> _currentRow = null;
        private readonly Dictionary<int, Dictionary<int, object>> _rows = new Dictionary<int, Dictionary<int, object>>();

        public SparseRowSet()
        {
        }

        public void SelectRow(int row)
        {
            if (_rows.ContainsKey(row))
            {
                _currentRow = _rows[row];
            }
            else 
            {
                _currentRow = new Dictionary<int, object>();
                _rows.Add(row, _currentRow);
            }
        }

        public void AddColumn(int column)
        {
            // Dictionary.Add throws ArgumentException if the column is already present in the
            // selected row.
            _currentRow.Add(column, null);
        }

        public bool ContainsColumn(int column)
        {
            if (_currentRow == null)
            {
                return false;
            }
            else 
            {
                return _currentRow.ContainsKey(column);
            }
        }
    }

    /// <summary>
    /// Mutable peak slot: votes and the flat index are set during the scan, and the angle and
    /// adjusted index are decoded afterwards.
    /// </summary>
    private sealed class PeakCandidate
    {
        private int _votes;
        private int _index;
        private double _angle;
        private double _adjustedIndex;

        public PeakCandidate()
        {
        }

        public int Votes()
        {
            return _votes;
        }

        public void Votes(int value)
        {
            _votes = value;
        }

        public int Index()
        {
            return _index;
        }

        public void Index(int value)
        {
            _index = value;
        }

        public double Angle()
        {
            return _angle;
        }

        public void Angle(double value)
        {
            _angle = value;
        }

        public double AdjustedIndex()
        {
            return _adjustedIndex;
        }

        public void AdjustedIndex(double value)
        {
            _adjustedIndex = value;
        }
    }
}
