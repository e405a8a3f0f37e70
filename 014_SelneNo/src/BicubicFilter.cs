/*
 * Resamples a packed-pixel image with an ImageResampler2 built on a LanczosKernel, then smooths
 * the result in place and returns it. For each window origin, CsTargetedColor copies a 7x7 grid of
 * pixels two apart into a BicubicGrid, and BicubicMethod weighs the centre cell's eight neighbours
 * per channel and blends four spline samples into one output pixel. Each weight multiplies
 * Gaussians on cell distance, gradient magnitude and directional second difference, scaled by the
 * static bandwidths. ParallelContext and RowWorker run window rows in parallel, all reading one
 * copy of the resampled pixels and writing distinct pixels. Each int holds four byte channels,
 * taken high byte first.
 */
using System;
using System.Collections.Generic;

internal sealed class BicubicFilter : IIntFilter
{
    /// <summary>
    /// Divisor of the Gaussian on squared distance between cell centres in ComputeCoefficients;
    /// being static, a Set call changes it for every instance.
    /// </summary>
    private static double colorBandwidth;
    /// <summary>
    /// Divisor of the Gaussian on gradient magnitude in ComputeSubCoefficients.
    /// </summary>
    private static double gradientBandwidth;
    /// <summary>
    /// Divisor of the Gaussian on directional second differences in ComputeSubCoefficients2.
    /// </summary>
    private static double spatialBandwidth;
    static BicubicFilter()
    {
        // Defaults are in place before any instance exists; since each weight is
        // exp(-d²/bandwidth), a larger bandwidth pushes weights toward 1 and a smaller one makes
        // them fall off faster.
        SetColorBandwidth(1981.000000001);
        SetGradientBandwidth(127.500000001);
        SetSpatialBandwidth(46.000000001);
    }

    public BicubicFilter()
    {
    }

    /// <summary>
    /// Gets the color bandwidth.
    /// </summary>
    public static double GetColorBandwidth()
    {
        return colorBandwidth;
    }

    /// <summary>
    /// Sets the color bandwidth.
    /// </summary>
    public static void SetColorBandwidth(double value)
    {
        colorBandwidth = value;
    }

    /// <summary>
    /// Gets the gradient bandwidth.
    /// </summary>
    public static double GetGradientBandwidth()
    {
        return gradientBandwidth;
    }

    /// <summary>
    /// Sets the gradient bandwidth.
    /// </summary>
    public static void SetGradientBandwidth(double value)
    {
        gradientBandwidth = value;
    }

    /// <summary>
    /// Gets the spatial bandwidth.
    /// </summary>
    public static double GetSpatialBandwidth()
    {
        return spatialBandwidth;
    }

    /// <summary>
    /// Sets the spatial bandwidth.
    /// </summary>
    public static void SetSpatialBandwidth(double value)
    {
        spatialBandwidth = value;
    }

    /// <summary>
    /// Resamples the pixels and smooths the result.
    /// </summary>
    /// <param name="sourcePixelBuffer">The source pixel buffer.</param>
    /// <param name="w">The width.</param>
    /// <param name="subpixelWidth">Width of the subpixel.</param>
    /// <param name="subpixelHeight">Height of the subpixel.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">sourcePixelBuffer</exception>
    public int[] Filter(int[] sourcePixelBuffer, int w, int subpixelWidth, int subpixelHeight)
    {
        if (sourcePixelBuffer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522533539));
        }

        // A new resampler is made on each call, and its output, not the input array, is what gets
        // smoothed and returned.
        var directInterpolator = new ImageResampler2(new LanczosKernel());
        var result = directInterpolator.Filter(sourcePixelBuffer, w, subpixelWidth, subpixelHeight);
        // The resampled buffer is treated as subpixelWidth wide and subpixelHeight high.
        ApplyBicubicSmoothing(result, subpixelWidth, subpixelHeight);
        return result;
    }

    private unsafe void ApplyBicubicSmoothing(int[] pixelBuffer, int w, int h)
    {
        // One context carries everything the parallel rows share: the owner whose per-window
        // methods run, the width, the window counts and the read copy.
        var context = new ParallelContext();
        context.Owner = this;
        context.width = w;
        // The sampling grid reaches 12 pixels past its origin (7 samples two pixels apart), so the
        // last 12 rows and columns start no window, to stay inside the buffer.
        context.rowCount = h - 12;
        context.columnCount = context.width - 12;
        // The copy gives every window the resampled values to read, whatever is written to the
        // output while rows run in parallel.
        context.source = new int[pixelBuffer.Length];
        Array.Copy(pixelBuffer, context.source, pixelBuffer.Length);
        // ProcessRow writes through its destination pointer and never into context.source, so the
        // copy stays unchanged for the whole run.
        NativeMemory.Pin(pixelBuffer, (int[])null, new NativeMemory.IntPairAction(context.ProcessRow));
    }

    /// <summary>
    /// Builds the grid of samples around the targeted point.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="w">The width.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">source</exception>
    private BicubicGrid CsTargetedColor(int[] source, int w, int x, int y)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522533524));
        }

        var xp = x;
        var yp = y;

        // Indexed [column, row]; sample (sx, sy) is pixel (x + 2*sx, y + 2*sy), so for x = 10 the
        // columns are 10, 12, ..., 22.
        var colorSelections = new AffineTransform[7, 7];
        for (var sy = 0; sy < 7; sy++)
        {
            var py = yp + sy + sy;
            for (var sx = 0; sx < 7; sx++)
            {
                var px = xp + sx + sx;
                // Row-major index: row py of a buffer w pixels wide starts at py * w.
                var pixel = source[(py * w) + px];
                // M11 and M12 hold the pixel centre (hence + 0.5); M21, M22, Dx and Dy hold its
                // bytes from the high byte down, which BicubicGrid uses as channels 0 to 3 and
                // RowWorker packs back in the same order.
                colorSelections[sx, sy] = new AffineTransform
                {
                    M11 = px + 0.5,
                    M12 = py + 0.5,
                    M21 = (byte)(pixel >> 24),
                    M22 = (byte)(pixel >> 16),
                    Dx = (byte)(pixel >> 8),
                    Dy = (byte)(pixel),
                };
            }
        }

        return new BicubicGrid(colorSelections);
    }

    /// <summary>
    /// Computes the coefficients.
    /// </summary>
    /// <param name="selection">The selection.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">selection</exception>
    private List<double> ComputeCoefficients(BicubicGrid selection)
    {
        if (selection == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522533529));
        }

        double x;
        double y;
        double xn;
        double yn;

        // Index 0 is a placeholder so neighbours fill indices 1 to 9 row by row over cells (2..4,
        // 2..4); the centre cell (3,3) therefore lands at index 5.
        List<double> result = new List<double>
        {
            0
        };

        // Distances are taken from the centre of cell (3,3); with 2-pixel spacing a side neighbour
        // is 2 away and a diagonal one sqrt(8).
        selection.GetCellCenter(3, 3, out x, out y);

        for (int yp = 2; yp < 5; yp++)
        {
            for (int xp = 2; xp < 5; xp++)
            {
                selection.GetCellCenter(xp, yp, out xn, out yn);
                // With the default bandwidth 1981.000000001 a side neighbour gets exp(-4/1981) ≈
                // 0.998 and a diagonal one exp(-8/1981) ≈ 0.996.
                result.Add(Math.Exp(-(((xn - x) * (xn - x)) + ((yn - y) * (yn - y))) / GetColorBandwidth()));
            }
        }

        // Zeroing index 5 drops the centre's own weight, which would be exp(0) = 1, leaving only
        // the eight neighbours.
        result[5] = 0;
        return result;
    }

    /// <summary>
    /// Computes the sub coefficients.
    /// </summary>
    /// <param name="selection">The selection.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">selection</exception>
    private List<double[]> ComputeSubCoefficients(BicubicGrid selection)
    {
        if (selection == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522533506));
        }

        List<double[]> result = new List<double[]>();

        // Placeholder at index 0 keeps the same neighbour numbering as ComputeCoefficients.
        result.Add(new double[4]);

        for (int yp = 2; yp < 5; yp++)
        {
            for (int xp = 2; xp < 5; xp++)
            {
                // ComputeGradientMagnitude returns a new array of four per-channel magnitudes,
                // which is overwritten below with its Gaussian weights.
                var subDistances = selection.ComputeGradientMagnitude(xp, yp);
                int i;
                for (i = 0; i < subDistances.Length; i++)
                {
                    // A flat area (magnitude 0) gets weight 1; with the default bandwidth 127.5 a
                    // magnitude of 10 gets exp(-100/127.5) ≈ 0.46.
                    subDistances[i] = Math.Exp(-(subDistances[i] * subDistances[i]) / GetGradientBandwidth());
                }

                result.Add(subDistances);
            }
        }

        // Index 5 is the centre cell; the all-zero array gives it no weight in the products.
        result[5] = new double[4];
        return result;
    }

    /// <summary>
    /// Computes the sub coefficients2.
    /// </summary>
    /// <param name="selection">The selection.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">selection</exception>
    private List<double[]> ComputeSubCoefficients2(BicubicGrid selection)
    {
        if (selection == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534263));
        }

        double[] d1 = new double[4];
        double[] d2 = new double[4];
        double[] d3 = new double[4];
        double[] d4 = new double[4];

        // Each AverageSample is the scaled mean of a 2x2 block starting at the given cell; (3,3)
        // is the centre and the other eight are its neighbours.
        double[] center = selection.AverageSample(3, 3);
        double[] xm1ym1 = selection.AverageSample(2, 2);
        double[] xp1yp1 = selection.AverageSample(4, 4);
        double[] xyN = selection.AverageSample(3, 2);
        double[] xyS = selection.AverageSample(3, 4);
        double[] xNyp1 = selection.AverageSample(4, 2);
        double[] xSym1 = selection.AverageSample(2, 4);
        double[] xpyp1 = selection.AverageSample(2, 3);
        double[] ym1xp1 = selection.AverageSample(4, 3);

        for (int ch = 0; ch < 4; ch++)
        {
            // Each difference compares twice the center with a pair of opposite neighbours, one
            // direction per value.
            d1[ch] = 2.0 * center[ch] - xm1ym1[ch] - xp1yp1[ch];
            d2[ch] = 2.0 * center[ch] - xyN[ch] - xyS[ch];
            d3[ch] = 2.0 * center[ch] - xNyp1[ch] - xSym1[ch];
            d4[ch] = 2.0 * center[ch] - xpyp1[ch] - ym1xp1[ch];

            // An even ramp through the centre gives a difference of 0 and weight 1; with the
            // default bandwidth 46 a difference of 5 gives exp(-25/46) ≈ 0.58.
            d1[ch] = Math.Exp((-d1[ch] * d1[ch]) / GetSpatialBandwidth());
            d2[ch] = Math.Exp((-d2[ch] * d2[ch]) / GetSpatialBandwidth());
            d3[ch] = Math.Exp((-d3[ch] * d3[ch]) / GetSpatialBandwidth());
            d4[ch] = Math.Exp((-d4[ch] * d4[ch]) / GetSpatialBandwidth());
        }

        // Indices k and 10 - k are opposite neighbours in ComputeCoefficients' numbering (1 and 9
        // one diagonal, 2 and 8 along y, 3 and 7 the other diagonal, 4 and 6 along x), so both get
        // the term for the direction through them; indices 0 and 5 stay zero.
        return new List<double[]> { new double[4], d1, d2, d3, d4, new double[4], d4, d3, d2, d1 };
    }

    /// <summary>
    /// Computes the weights of the four neighbouring samples.
    /// </summary>
    /// <param name="selection">The selection.</param>
    /// <param name="r">The r.</param>
    /// <param name="svec">The svec.</param>
    /// <param name="uvec">The uvec.</param>
    /// <param name="adenom">The adenom.</param>
    /// <exception cref="ArgumentNullException">selection</exception>
    private void Bicubicbelowmethod(BicubicGrid selection, double[] r, double[] svec, double[] uvec, double[] adenom)
    {
        if (selection == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534264));
        }
        // All three lists have 10 entries in one numbering, so entry i of each refers to the same
        // neighbour.
        var coefficients = this.ComputeCoefficients(selection);
        var subCoeffs = this.ComputeSubCoefficients(selection);
        var subCoeffs2 = this.ComputeSubCoefficients2(selection);

        var products = new List<double[]>();
        for (int i = 0; i < coefficients.Count; i++)
        {
            var c = coefficients[i];
            var sc1 = subCoeffs[i];
            var sc2 = subCoeffs2[i];
            var resultArray = new double[4];
            for (int p = 0; p < 4; p++)
            {
                // A neighbour's weight per channel is the product of its distance, gradient and
                // direction terms; indices 0 and 5 come out 0 because their distance term is 0.
                resultArray[p] = c * sc1[p] * sc2[p];
            }

            products.Add(resultArray);
        }

        for (int i = 0; i < 4; i++)
        {
            // Edge neighbours count twice and corner neighbours once; the four results then share
            // out that total, and a zero total gives each result 0.25.
            double eta = products[1][i] + products[3][i] + products[7][i] + products[9][i] + (2 * (products[2][i] + products[4][i] + products[6][i] + products[8][i]));
            if (eta == 0)
            {
                r[i] = svec[i] = uvec[i] = adenom[i] = 0.25;
                continue;
            }
            // Each result takes one quadrant's corner and its two bordering edges (r: larger x and
            // y; svec: larger x, smaller y; uvec: smaller x and y; adenom: smaller x, larger y),
            // so per channel the four sum to 1. Example: all eight products equal to 1 give eta =
            // 4 + 2*4 = 12 and each result 3/12 = 0.25.
            r[i] = (products[6][i] + products[8][i] + products[9][i]) / eta;
            svec[i] = (products[2][i] + products[3][i] + products[6][i]) / eta;
            uvec[i] = (products[1][i] + products[2][i] + products[4][i]) / eta;
            adenom[i] = (products[4][i] + products[7][i] + products[8][i]) / eta;
        }
    }

    /// <summary>
    /// Computes the smoothed color at the grid center.
    /// </summary>
    /// <param name="selection">The selection.</param>
    /// <returns></returns>
    private ColorChannelValues BicubicMethod(BicubicGrid selection)
    {
        // The samplers read the spline of block (3,3) at the given point, at one unit less y, one
        // unit less x and y, and one unit less x; they pair with r, svec, uvec and aden below.
        SampleFunction rx = (a, b) => selection.Interpolate(3, 3, a, b);
        SampleFunction svecx = (a, b) => selection.Interpolate(3, 3, a, b - 1);
        SampleFunction uvecx = (a, b) => selection.Interpolate(3, 3, a - 1, b - 1);
        SampleFunction denomx = (a, b) => selection.Interpolate(3, 3, a - 1, b);

        var r = new double[4];
        var svec = new double[4];
        var uvec = new double[4];
        var aden = new double[4];
        this.Bicubicbelowmethod(selection, r, svec, uvec, aden);

        double x;
        double y;
        // For a window at origin (x, y), cell (3,3) holds the pixel at x + 4 with centre x + 4.5,
        // so with spacing 2 its centre is (x + 5.5, y + 5.5).
        selection.GetCellCenter(3, 3, out x, out y);
        var r1 = rx(x, y);
        var s1 = svecx(x, y);
        var u1 = uvecx(x, y);
        var a1 = denomx(x, y);
        var color = new ColorChannelValues();
        // Flooring gives output pixel (x + 5, y + 5) for window origin (x, y), stored in the width
        // and height slots of the result.
        color.SetWidth((int)Math.Floor(x));
        color.SetHeight((int)Math.Floor(y));
        // Each channel is the weighted sum of the four samples, floored and clamped to 0..255
        // before the byte cast so out-of-range sums cannot wrap.
        color.SetRed((byte)Math.Max(Math.Min((int)Math.Floor((r[0] * r1[0]) + (svec[0] * s1[0]) + (uvec[0] * u1[0]) + (aden[0] * a1[0])), 255), 0));
        color.SetGreen((byte)Math.Max(Math.Min((int)Math.Floor((r[1] * r1[1]) + (svec[1] * s1[1]) + (uvec[1] * u1[1]) + (aden[1] * a1[1])), 255), 0));
        color.SetBlue((byte)Math.Max(Math.Min((int)Math.Floor((r[2] * r1[2]) + (svec[2] * s1[2]) + (uvec[2] * u1[2]) + (aden[2] * a1[2])), 255), 0));
        color.SetAlpha((byte)Math.Max(Math.Min((int)Math.Floor((r[3] * r1[3]) + (svec[3] * s1[3]) + (uvec[3] * u1[3]) + (aden[3] * a1[3])), 255), 0));

        return color;
    }

    #region Nested Types

    /// <summary>
    /// State shared by the rows processed in parallel.
    /// </summary>
    private sealed class ParallelContext
    {
        /// <summary>
        /// Number of window rows, h - 12.
        /// </summary>
        public int rowCount;
        public BicubicFilter Owner;
        /// <summary>
        /// Copy of the resampled pixels that every window reads.
        /// </summary>
        public int[] source;
        public int width;
        /// <summary>
        /// Window origins per row, w - 12; non-positive values leave ProcessColumn's loop empty.
        /// </summary>
        public int columnCount;

        public ParallelContext()
        {
        }

        /// <summary>
        /// One RowWorker serves every row; ProcessColumn keeps its per-pixel values in locals and
        /// only reads the worker's fields.
        /// </summary>
        internal unsafe void ProcessRow(int* destination, int* unused)
        {
            var worker = new RowWorker();
            worker.context = this;
            worker.output = destination;
            ParallelRunner.ParallelForRange(0, this.rowCount, new Action1<int>(worker.ProcessColumn));
        }
    }

    [System.Reflection.DefaultMember("Item")]
    private sealed class BicubicGrid
    {
        /// <summary>
        /// The selection width
        /// </summary>
        private readonly double selectionWidth;

        /// <summary>
        /// The selection height
        /// </summary>
        private readonly double selectionHeight;

        /// <summary>
        /// The selections
        /// </summary>
        private AffineTransform[,] pointSelections;

        /// <summary>
        /// Appears in the x-denominators (1 - x)ε + x of the basis functions.
        /// </summary>
        private static double epsilon;

        /// <summary>
        /// Appears in the y-denominators (1 - y)T + y of the basis functions.
        /// </summary>
        private static double tension;

        /// <summary>
        /// Splits each basis function between its epsilon term (times weight) and its tension term
        /// (times 1 - weight).
        /// </summary>
        private static double weight;

        /// <summary>
        /// Scale factor applied to every AverageSample result.
        /// </summary>
        private static double threshold;

        /// <summary>
        /// Initializes the <see cref="BicubicGrid"/> class.
        /// </summary>
        static BicubicGrid()
        {
            // For fractions between 0 and 1 the denominators (1 - x)ε + x and (1 - y)T + y run
            // from ε or T at 0 to 1 at 1, so with these positive defaults they stay above zero.
            SetEpsilon(1e-09);
            SetTension(24688.140000001);
            SetWeight(2.958360001);
            SetThreshold(0.03);
        }

        /// <summary>
        /// Calculates a basis value of the spline matrix.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        internal delegate double BasisFunction(double x, double y);

        /// <summary>
        /// Initializes a new instance of the <see cref="BicubicGrid"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="ArgumentNullException">source</exception>
        public BicubicGrid(AffineTransform[,] source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1522533462));
            }

            this.ValidateInput(source);

            // Spacing is taken from the first two columns and rows only; for CsTargetedColor's
            // grids it is 2 in each direction.
            var startPoint = source[1, 0];
            var endPoint = source[0, 0];
            this.selectionWidth = startPoint.M11 - endPoint.M11;
            this.selectionHeight = source[0, 1].M12 - source[0, 0].M12;

            int colNum = source.GetLength(0);
            int rowNum = source.GetLength(1);
            // One extra row and column: source[c, r] goes to [c + 1, r + 1], so index k here is
            // source index k - 1 and index 0 keeps its default. A 7x7 source gives 8x8, with [3,3]
            // holding source[2,2].
            this.pointSelections = new AffineTransform[colNum + 1, rowNum + 1];

            for (int c = 0; c < colNum; ++c)
            {
                for (int r = 0; r < rowNum; ++r)
                {
                    AffineTransform source_color_component = source[c, r];
                    // Each entry is copied field by field into a new AffineTransform, so later
                    // changes to the caller's array do not reach the grid.
                    AffineTransform target_color_component = new AffineTransform();
                    target_color_component.M11 = source_color_component.M11;
                    target_color_component.M12 = source_color_component.M12;
                    target_color_component.M21 = source_color_component.M21;
                    target_color_component.M22 = source_color_component.M22;
                    target_color_component.Dx = source_color_component.Dx;
                    target_color_component.Dy = source_color_component.Dy;
                    this.pointSelections[c + 1, r + 1] = target_color_component;
                }
            }
        }

        public static double GetEpsilon()
        {
            return epsilon;
        }

        public static void SetEpsilon(double value)
        {
            epsilon = value;
        }

        public static double GetTension()
        {
            return tension;
        }

        public static void SetTension(double value)
        {
            tension = value;
        }

        public static double GetWeight()
        {
            return weight;
        }

        public static void SetWeight(double value)
        {
            weight = value;
        }

        public static double GetThreshold()
        {
            return threshold;
        }

        public static void SetThreshold(double value)
        {
            threshold = value;
        }

        /// <summary>
        /// Gets the cell count along the first dimension.
        /// </summary>
        public int CellCountX()
        {
            // A 7x7 source pads to length 8, giving 6.
            return this.pointSelections.GetLength(0) - 2;
        }

        /// <summary>
        /// Gets the cell count along the second dimension.
        /// </summary>
        public int CellCountY()
        {
            return this.pointSelections.GetLength(1) - 2;
        }

        /// <summary>
        /// Interpolates the channels at the given point.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="_x">The _x.</param>
        /// <param name="_y">The _y.</param>
        /// <returns></returns>
        public double[] Interpolate(int x, int y, double _x, double _y)
        {
            // The 3x3 block from (x, y) to (x + 2, y + 2) must fit in the padded array, so x runs
            // from 1 to length - 3.
            if (x < 1 || y < 1 || x + 3 > this.pointSelections.GetLength(0) || y + 3 > this.pointSelections.GetLength(1))
            {
                throw new SelneNo.CoreExceptions.IndexOutOFRangeException(string.Format(StringTable.GetString(1522533467), x, y));
            }

            // The point may lie at most one spacing past the block origin in each direction.
            if (_x - this.pointSelections[x, y].M11 > this.selectionWidth || _y - this.pointSelections[x, y].M12 > this.selectionHeight)
            {
                throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522533419));
            }

            double[] result;

            // Offsets as fractions of the spacing: for block (3,3) at the cell centre, (x + 5.5 -
            // (x + 4.5)) / 2 = 0.5; one unit less gives 0.
            double _xpad = (_x - this.pointSelections[x, y].M11) / this.selectionWidth;
            double _ypad = (_y - this.pointSelections[x, y].M12) / this.selectionHeight;

            result = new double[4];

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var selection = this.pointSelections[x + i, y + j];
                    // matrix_[i, j] weights the cell at offset (i, j) from the block origin.
                    var coord = this.matrix_[i, j](_xpad, _ypad);
                    result[0] += coord * selection.M21;
                    result[1] += coord * selection.M22;
                    result[2] += coord * selection.Dx;
                    result[3] += coord * selection.Dy;
                }
            }

            for (int i = 0; i < 4; i++)
            {
                result[i] = Math.Max(Math.Min(result[i], 255.0), 0.0);
            }

            return result;
        }

        /// <summary>
        /// Averages the channels of a cell.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public double[] AverageSample(int x, int y)
        {
            // Mean of the 2x2 cells with (x, y) as the low corner, scaled by threshold: four red
            // values of 200 give 200 * 0.03 = 6.
            var colors = new double[]
            {
                (pointSelections[x, y].M21 + pointSelections[x + 1, y].M21 + pointSelections[x, y + 1].M21 + pointSelections[x + 1, y + 1].M21) / 4 * GetThreshold(),
                (pointSelections[x, y].M22 + pointSelections[x + 1, y].M22 + pointSelections[x, y + 1].M22 + pointSelections[x + 1, y + 1].M22) / 4 * GetThreshold(),
                (pointSelections[x, y].Dx + pointSelections[x + 1, y].Dx + pointSelections[x, y + 1].Dx + pointSelections[x + 1, y + 1].Dx) / 4 * GetThreshold(),
                (pointSelections[x, y].Dy + pointSelections[x + 1, y].Dy + pointSelections[x, y + 1].Dy + pointSelections[x + 1, y + 1].Dy) / 4 * GetThreshold()
            };
            return colors;
        }

        /// <summary>
        /// Calculates the center coords.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="sw">The sw.</param>
        /// <param name="sh">The sh.</param>
        public void GetCellCenter(int x, int y, out double sw, out double sh)
        {
            // Cell origin plus half the spacing: origin x + 4.5 with spacing 2 gives x + 5.5.
            sw = this.pointSelections[x, y].M11 + this.selectionWidth / 2;
            sh = this.pointSelections[x, y].M12 + this.selectionHeight / 2;
        }

        /// <summary>
        /// Computes the gradient magnitude.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public double[] ComputeGradientMagnitude(int x, int y)
        {
            double[] result = new double[4];
            // Outside 2..CellCount - 1 on either axis the result stays all zeros; for a 7x7 source
            // that is 2..5, which covers every cell ComputeSubCoefficients asks for.
            if (!(x >= 2 && y >= 2 && x < this.CellCountX() && y < this.CellCountY()))
            {
                return result;
            }

            var ax = new double[4];
            var ay = new double[4];
            for (var j = 0; j < this.gx.GetLength(0); j++)
            {
                for (var i = 0; i < this.gx.GetLength(0); i++)
                {
                    // Walks the 3x3 neighbourhood of 2x2 averages from (x - 1, y - 1) to (x + 1, y
                    // + 1).
                    var colors1 = this.AverageSample(i + x - 1, j + y - 1);
                    var colors2 = this.AverageSample(i + x - 1, j + y - 1);
                    // gx changes sign along i and gy along j, so ax and ay respond to change along
                    // the first and second grid axes.
                    var kx = gx[i, j];
                    var ky = gy[i, j];
                    for (int k = 0; k < 4; k++)
                    {
                        ax[k] += colors1[k] * kx;
                        ay[k] += colors2[k] * ky;
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                // Per channel, ax = 3 and ay = 4 give 5.
                result[i] = Math.Sqrt((ax[i] * ax[i]) + (ay[i] * ay[i]));
            }

            return result;
        }

        /// <summary>
        /// Each basis function returns weight times an epsilon term plus (1 - weight) times a
        /// tension term, evaluated at Interpolate's fractional offsets.
        /// </summary>
        private static double InterpolateX(double x, double y)
        {
            double result_x = ((1.0 - x) * (1.0 - x) * (x + GetEpsilon()) * (1.0 - y) * (1.0 - y) * (1.0 + y) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y = ((1.0 + x) * (1.0 - x) * (1.0 - x) * (1.0 - y) * (1.0 - y) * (y + GetTension()) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateY(double x, double y)
        {
            double result_x = ((1.0 - x) * (1.0 - x) * (x + GetEpsilon()) * y * (1.0 + (2.0 * y) - ((2.0 * y) * y)) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y = ((1.0 - x) * (1.0 - x) * (1.0 + x) * y * ((3.0 * y) - ((2.0 * y) * y) + ((1.0 - y) * GetTension())) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateX1(double x, double y)
        {
            double result_x = -((1.0 - x) * (1.0 - x) * (x + GetEpsilon()) * y * y * (1.0 - y) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y = -((1.0 - x) * (1.0 - x) * (1.0 + x) * y * y * (1.0 - y) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateY1(double x, double y)
        {
            double result_x = (x * ((3.0 * x) - ((2.0 * x) * x) + ((1.0 - x) * GetEpsilon())) * (1.0 - y) * (1.0 - y) * (1.0 + y) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y = (x * (1.0 + (2.0 * x) - ((2.0 * x) * x)) * (1.0 - y) * (1.0 - y) * (y + GetTension()) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateXY(double x, double y)
        {
            double result_x =
                (x * ((3.0 * x) - ((2.0 * x) * x) + ((1.0 - x) * GetEpsilon())) * y * (1.0 + (2.0 * y) - ((2.0 * y) * y)) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y =
                (x * (1.0 + (2.0 * x) - ((2.0 * x) * x)) * y * ((3.0 * y) - ((2.0 * y) * y) + ((1.0 - y) * GetTension())) * (1.0 - GetWeight())) /
                (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateXY1(double x, double y)
        {
            double result_x = -(x * ((3.0 * x) - ((2.0 * x) * x) + ((1.0 - x) * GetEpsilon())) * y * y * (1.0 - y) * GetWeight()) /
                              (((1.0 - x) * GetEpsilon()) + x);
            double result_y = -(x * (1.0 + (2.0 * x) - ((2.0 * x) * x)) * y * y * (1.0 - y) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateX1Y(double x, double y)
        {
            double result_x = -(x * x * (1.0 - x) * (1.0 - y) * (1.0 - y) * (1.0 + y) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y = -(x * x * (1.0 - x) * (1.0 - y) * (1.0 - y) * (y + GetTension()) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateX1Y1(double x, double y)
        {
            double result_x = -(x * x * (1.0 - x) * y * (1.0 + (2.0 * y) - ((2.0 * y) * y)) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y =
                -(x * x * (1.0 - x) * y * ((3.0 * y) - ((2.0 * y) * y) + ((1.0 - y) * GetTension())) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        private static double InterpolateCorner(double x, double y)
        {
            double result_x = (x * x * (1.0 - x) * y * y * (1.0 - y) * GetWeight()) / (((1.0 - x) * GetEpsilon()) + x);
            double result_y = (x * x * (1.0 - x) * y * y * (1.0 - y) * (1.0 - GetWeight())) / (((1.0 - y) * GetTension()) + y);
            return result_x + result_y;
        }

        /// <summary>
        /// Validates the input.
        /// </summary>
        /// <param name="source">The source.</param>
        private void ValidateInput(AffineTransform[,] source)
        {
            var colNum = source.GetLength(0);
            var rowNum = source.GetLength(1);

            if (colNum < 3 || rowNum < 3)
            {
                throw new SelneNo.CoreExceptions.ImageException(string.Format(StringTable.GetString(1522533389), 3));
            }

            for (var c = 0; c < colNum - 1; c++)
            {
                for (var r = 0; r < rowNum - 1; r++)
                {
                    // For each cell with a right and lower neighbour, x must rise along the first
                    // index with y equal within 1e-8, y must rise along the second with x equal
                    // within 1e-8, and the diagonal neighbour must be larger in both; grids from
                    // CsTargetedColor pass, as x and y grow by 2.
                    if (!(source[c, r].M11 < source[c + 1, r].M11 && Math.Abs(source[c, r].M12 - source[c + 1, r].M12) <= 1e-08
                          && Math.Abs(source[c, r].M11 - source[c, r + 1].M11) <= 1e-08 && source[c, r].M12 < source[c, r + 1].M12 && source[c, r].M11 < source[c + 1, r + 1].M11 &&
                          source[c, r].M12 < source[c + 1, r + 1].M12))
                    {
                        throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522533570));
                    }
                }
            }
        }

        /// <summary>
        /// The basis functions of the spline matrix
        /// </summary>
        private readonly BasisFunction[,] matrix_ = new BasisFunction[,]
        {
            { InterpolateX, InterpolateY, InterpolateX1 },
            { InterpolateY1, InterpolateXY, InterpolateXY1 },
            { InterpolateX1Y, InterpolateX1Y1, InterpolateCorner }
        };

        /// <summary>
        /// The gx
        /// </summary>
        private double[,] gx = new double[,]
        {
            { -1, -2, -1 },
            { 0, 0, 0 },
            { 1, 2, 1 }
        };

        /// <summary>
        /// The gy
        /// </summary>
        private double[,] gy = new double[,]
        {
            { -1, 0, 1 },
            { -2, 0, 2 },
            { -1, 0, 1 }
        };
    }

    /// <summary>
    /// Processes one row of the output.
    /// </summary>
    private sealed class RowWorker
    {
        /// <summary>
        /// The output pixel buffer
        /// </summary>
        public unsafe int* output;

        /// <summary>
        /// The shared context
        /// </summary>
        public ParallelContext context;

        /// <summary>
        /// Processes the scan line.
        /// </summary>
        /// <param name="i">The i.</param>
        internal unsafe void ProcessColumn(int i)
        {
            // i is the window's top row; each x is a window's left column.
            int y = i;
            for (int x = 0; x < this.context.columnCount; x++)
            {
                // Reads come from the shared copy, never from output.
                var selection = this.context.Owner.CsTargetedColor(this.context.source, this.context.width, x, y);
                var pt = this.context.Owner.BicubicMethod(selection);
                // Each window writes only its own pixel (x + 5, y + 5), so no two windows write
                // the same pixel; pixels no window reaches keep whatever the output buffer already
                // holds.
                output[(pt.GetHeight() * this.context.width) + pt.GetWidth()] = (pt.GetRed() << 24) | (pt.GetGreen() << 16) | (pt.GetBlue() << 8) | pt.GetAlpha();
            }
        }
    }

    /// <summary>
    /// Returns four channel values for a point; BicubicMethod binds it to Interpolate with shifted
    /// coordinates.
    /// </summary>
    public delegate double[] SampleFunction(double x, double y);

    #endregion
}
