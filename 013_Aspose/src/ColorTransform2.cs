using System;
using System.Collections.Generic;

/// <summary>
/// Represents a smoothness filter.
/// </summary>
internal sealed class ColorTransform2 : IArrayTransformer
{
    #region Private static fields.
    /// <summary>
    /// Divisor of the distance weights.
    /// </summary>
    private static double alpha = 1981.000000001;

    /// <summary>
    /// Divisor of the similarity weights.
    /// </summary>
    private static double beta = 127.500000001;

    /// <summary>
    /// Divisor of the range weights.
    /// </summary>
    private static double gamma = 46.000000001;
    #endregion

    #region Methods
    /// <summary>
    /// Gets Alpha.
    /// </summary>
    /// <returns></returns>
    public static double Alpha()
    {
        return alpha;
    }

    /// <summary>
    /// Gets Beta.
    /// </summary>
    /// <returns></returns>
    public static double Beta()
    {
        return beta;
    }

    /// <summary>
    /// Gets Gamma.
    /// </summary>
    /// <returns></returns>
    public static double Gamma()
    {
        return gamma;
    }

    /// <summary>
    /// Sets Alpha.
    /// </summary>
    /// <param name="d"></param>
    public static void SetAlpha(double d)
    {
        alpha = d;
    }

    /// <summary>
    /// Sets Beta.
    /// </summary>
    /// <param name="d"></param>
    public static void SetBeta(double d)
    {
        beta = d;
    }

    /// <summary>
    /// Sets Gamma.
    /// </summary>
    /// <param name="d"></param>
    public static void SetGamma(double d)
    {
        gamma = d;
    }

    /// <summary>
    /// Created new image matrix and return.
    /// </summary>
    /// <param name="image">An old image matrix.</param>
    /// <param name="row">Current row.</param>
    /// <param name="col">Current column.</param>
    /// <param name="depth">Image depth.</param>
    /// <returns></returns>
    public long[] Transform(long[] image, int row, int col, int depth)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.d(2013400064));
        }
        var padding = new LanczosKernel();
        var dUp = new ResampleFilter3(padding);
        var temp = dUp.Transform(image, row, col, depth);
        Render(temp, col, depth);
        return temp;
    }

    /// <summary>
    /// Filters the image in place.
    /// </summary>
    /// <param name="image"></param>
    /// <param name="stride"></param>
    /// <param name="height"></param>
    private unsafe void Render(long[] image, int stride, int height)
    {
        // The 7x7 window samples every second pixel, so it spans 13 pixels per axis; the limits
        // keep the window inside the image.
        int rowLimit = height - 12;
        int columnLimit = stride - 12;
        // Windows read from an unchanged copy, so pixels written during this pass do not affect
        // later windows.
        var temp = new long[image.Length];
        Array.Copy(image, temp, image.Length);

        unsafe void RenderTile(long* imagePtr, long* tempPtr)
        {
            for (int r = 0; r < rowLimit; ++r)
            {
                for (int c = 0; c < columnLimit; ++c)
                {
                    var window = CreateWindow(temp, stride, c, r);
                    var cRgb = FilterPixel(window);

                    // Each channel is stored as 16 bits of a long, first channel highest. The
                    // target index comes from the floored window centre, not from (r, c).
                    imagePtr[cRgb.v() * stride + cRgb.d()] = ((long)cRgb.imu() << 48) | ((long)cRgb.imv() << 32) | ((long)cRgb.c() << 16) | cRgb.t();
                }
            }
        }

        ParallelPacker.d(image, null, RenderTile);
    }

    /// <summary>
    /// Create a window from central position in the original image.
    /// </summary>
    /// <param name="image"></param>
    /// <param name="col"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private BicubicSurface CreateWindow(long[] image, int col, int x, int y)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.d(2013400311));
        }

        int i, j;
        long clrTemp;
        var pic = new SurfacePoint[7, 7];
        for (j = 0; j < 7; j++)
        {
            // Samples are taken two pixels apart. The window covers y through y+12, and xOffset
            // covers x through x+12 in the same way.
            int yOffset = y + j + j;
            for (i = 0; i < 7; i++)
            {
                var xOffset = x + i + i;
                clrTemp = image[(yOffset * col) + xOffset];

                var point = new SurfacePoint();
                // A 0.5 offset places each sample at its pixel centre. A grid spacing of 2
                // follows, which Validate accepts because the coordinates strictly increase.
                point.d(xOffset + 0.5);
                point.v(yOffset + 0.5);
                point.c((double)(ushort)(clrTemp >> 48));
                point.t((double)(ushort)(clrTemp >> 32));
                point.n((double)(ushort)(clrTemp >> 16));
                point.B((double)(ushort)clrTemp);
                pic[i, j] = point;
            }
        }

        return new BicubicSurface(pic);
    }

    /// <summary>
    /// Create a list of Weighted domain filters.
    /// </summary>
    /// <param name="pic"></param>
    /// <returns></returns>
    private List<double> GetDistanceWeights(BicubicSurface pic)
    {
        double xc = 0, yc = 0, x = 0, y = 0;
        double sum;

        if (pic == null)
        {
            throw new ArgumentNullException(StringTable.d(2013400314));
        }

        // Index 0 is a zero placeholder, so the nine cells around the centre take indices 1 to 9
        // in row-major order over cells 2 to 4.
        var dWeights = new List<double> { 0 };

        pic.GetCellCenter(3, 3, out xc, out yc);

        for (int j = 2; j < 5; j++)
        {
            for (int i = 2; i < 5; i++)
            {
                pic.GetCellCenter(i, j, out x, out y);
                // Gaussian falloff with the squared distance between cell centres, divided by
                // Alpha.
                sum = Math.Exp(-((x - xc) * (x - xc) + (y - yc) * (y - yc)) / (Alpha()));
                dWeights.Add(sum);
            }
        }
        // Index 5 is the centre cell, and it is zeroed so it gets no weight of its own.
        dWeights[5] = 0;

        return dWeights;
    }

    /// <summary>
    /// Create a list of similarity weights.
    /// </summary>
    /// <param name="pic"></param>
    /// <returns></returns>
    private List<double[]> GetSimilarityWeights(BicubicSurface pic)
    {
        if (pic == null)
        {
            throw new ArgumentNullException(StringTable.d(2013400289));
        }

        // The layout matches GetDistanceWeights: a zero slot at 0, the nine cells at 1 to 9, and
        // the centre at 5 zeroed.
        var simWeights = new List<double[]> { new double[4] };

        for (int j = 2; j < 5; j++)
        {
            for (int i = 2; i < 5; i++)
            {
                var cur = pic.GetGradientMagnitude(i, j);
                for (var c = 0; c < cur.Length; c++)
                {
                    // Strong gradients give small weights, so smoothing backs off across edges.
                    cur[c] = Math.Exp(-(cur[c] * cur[c]) / (Beta()));
                }
                simWeights.Add(cur);
            }
        }

        simWeights[5] = new double[4];

        return simWeights;
    }

    /// <summary>
    /// Create a list of range weights for each 4 channels.
    /// </summary>
    /// <param name="pic"></param>
    /// <returns></returns>
    private List<double[]> GetRangeWeights(BicubicSurface pic)
    {
        if (pic == null)
        {
            throw new ArgumentNullException(StringTable.d(2013400276));
        }

        var r = new double[4];
        var l = new double[4];
        var t = new double[4];
        var b = new double[4];

        var pixel = pic.GetCellAverage(3, 3);
        var leftTop = pic.GetCellAverage(2, 2);
        var rightBot = pic.GetCellAverage(4, 4);
        var top = pic.GetCellAverage(3, 2);
        var bot = pic.GetCellAverage(3, 4);
        var right = pic.GetCellAverage(4, 2);
        var left = pic.GetCellAverage(2, 4);
        var leftBot = pic.GetCellAverage(2, 3);
        var rightTop = pic.GetCellAverage(4, 3);

        for (var k = 0; k < 4; k++)
        {
            // Each term subtracts two opposite neighbours from twice the centre average. The
            // result is symmetric, so slots 1 to 4 are mirrored in slots 6 to 9.
            r[k] = 2 * pixel[k] - leftTop[k] - rightBot[k];
            l[k] = 2 * pixel[k] - top[k] - bot[k];
            t[k] = 2 * pixel[k] - right[k] - left[k];
            b[k] = 2 * pixel[k] - leftBot[k] - rightTop[k];

            r[k] = Math.Exp((-(r[k] * r[k])) / (Gamma()));
            l[k] = Math.Exp((-(l[k] * l[k])) / (Gamma()));
            t[k] = Math.Exp((-(t[k] * t[k])) / (Gamma()));
            b[k] = Math.Exp((-(b[k] * b[k])) / (Gamma()));
        }

        // Ten entries in the same indexing as the distance and similarity lists. Slot 0 and centre
        // slot 5 are zero.
        return new List<double[]>
        {
            new double[4], r, l, t, b, new double[4], b, t, l, r
        };
    }

    /// <summary>
    /// Computes the interpolation weights of the four neighbours.
    /// </summary>
    /// <param name="pic"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="r"></param>
    /// <param name="l"></param>
    private void ComputeWeights(BicubicSurface pic, double[] x, double[] y, double[] r, double[] l)
    {
        if (pic == null)
        {
            throw new ArgumentNullException(StringTable.d(2013400283));
        }

        var dWeight = GetDistanceWeights(pic);
        var simWeight = GetSimilarityWeights(pic);
        var rangeWeight = GetRangeWeights(pic);
        var total = new List<double[]>();

        // D*S*R
        for (var i = 0; i < dWeight.Count; i++)
        {
            var d = dWeight[i];
            var s = simWeight[i];
            var v = rangeWeight[i];
            var cur = new double[4];
            for (var j = 0; j < 4; j++)
            {
                // Slots 0 and 5 end up zero because at least one factor there is zero.
                cur[j] = d * s[j] * v[j];
            }
            total.Add(cur);
        }

        for (var i = 0; i < 4; i++)
        {
            // Diagonal slots count once and edge slots twice. Under the symmetric range weights,
            // the four outputs then add up to 1 when all is non-zero.
            var all = total[1][i] + total[3][i] + total[7][i] + total[9][i] + 2 * (total[2][i] + total[4][i] + total[6][i] + total[8][i]);
            // Each output collects the weights of the neighbours on one side. If every weight
            // underflows to zero, all is 0 and the four outputs are taken as equal.
            if (all == 0)
            {
                x[i] = y[i] = r[i] = l[i] = 0.25;
                continue;
            }
            x[i] = (total[6][i] + total[8][i] + total[9][i]) / all;
            y[i] = (total[4][i] + total[7][i] + total[8][i]) / all;
            r[i] = (total[1][i] + total[2][i] + total[4][i]) / all;
            l[i] = (total[2][i] + total[3][i] + total[6][i]) / all;
        }
    }

    /// <summary>
    /// Computes the filtered pixel of a window.
    /// </summary>
    /// <param name="window"></param>
    private PixelResult FilterPixel(BicubicSurface window)
    {
        var l = new double[4];
        var r = new double[4];
        var t = new double[4];
        var b = new double[4];

        // The arrays are passed in a different order from ComputeWeights' parameter names, so l
        // receives that method's x output, and so on; the pairing below depends on this order.
        ComputeWeights(window, l, r, t, b);
        window.GetCellCenter(3, 3, out var d, out var v);

        SampleFunction c = (x, y) => window.Evaluate(3, 3, x, y);
        // Each sample is taken at the centre point shifted by one grid unit, using cell (3, 3)'s
        // surface.
        SampleFunction t1 = (x, y) => window.Evaluate(3, 3, x - 1, y);
        SampleFunction b1 = (x, y) => window.Evaluate(3, 3, x - 1, y - 1);
        SampleFunction r1 = (x, y) => window.Evaluate(3, 3, x, y - 1);

        var cc = c(d, v);
        var t2 = t1(d, v);
        var b2 = b1(d, v);
        var r2 = r1(d, v);

        var result = new PixelResult();
        result.d((int)Math.Floor(d));
        result.v((int)Math.Floor(v));
        // The first d/v calls set the position, and these calls reuse the same names to set
        // channel values; PixelResult's overloads resolve by argument type. Each channel is a
        // weighted blend, floored and clamped to 0..65535.
        result.d((ushort)(Math.Max(Math.Min((int)Math.Floor(l[0] * cc[0] + r[0] * t2[0] + t[0] * b2[0] + b[0] * r2[0]), 65535), 0)));
        result.v((ushort)(Math.Max(Math.Min((int)Math.Floor(l[1] * cc[1] + r[1] * t2[1] + t[1] * b2[1] + b[1] * r2[1]), 65535), 0)));
        result.c((ushort)(Math.Max(Math.Min((int)Math.Floor(l[2] * cc[2] + r[2] * t2[2] + t[2] * b2[2] + b[2] * r2[2]), 65535), 0)));
        result.t((ushort)(Math.Max(Math.Min((int)Math.Floor(l[3] * cc[3] + r[3] * t2[3] + t[3] * b2[3] + b[3] * r2[3]), 65535), 0)));

        return result;
    }
    #endregion

    /// <summary>
    /// Represents a pixel weight window.
    /// </summary>
    private sealed class BicubicSurface
    {
        #region Private fields

        /// <summary>
        /// Pic step by x.
        /// </summary>
        private readonly double stepX;

        /// <summary>
        /// Pic step by y.
        /// </summary>
        private readonly double stepY;

        /// <summary>
        /// Grid points with a one-cell border.
        /// </summary>
        private Za[,] points;
        #endregion

        #region Static fields
        /// <summary>
        /// Rho, Sigma and Mu shape the rational blend of the basis functions below. They and Scale
        /// are static, so changing them affects every instance and every thread.
        /// </summary>
        private static double rho = 1e-9;

        private static double sigma = 24688.140000001;

        private static double mu = 2.958360001;

        /// <summary>
        /// Scale shrinks the cell averages, and so the gradient and range differences, before the
        /// exponential weights are applied.
        /// </summary>
        private static double scale = 0.03;
        #endregion

        #region Methods
        /// <summary>
        /// Gets Rho.
        /// </summary>
        /// <returns></returns>
        public static double Rho()
        {
            return rho;
        }

        /// <summary>
        /// Gets Sigma.
        /// </summary>
        /// <returns></returns>
        public static double Sigma()
        {
            return sigma;
        }

        /// <summary>
        /// Gets Mu.
        /// </summary>
        /// <returns></returns>
        public static double Mu()
        {
            return mu;
        }

        /// <summary>
        /// Sets Rho.
        /// </summary>
        /// <param name="d"></param>
        public static void SetRho(double d)
        {
            rho = d;
        }

        /// <summary>
        /// Sets Sigma.
        /// </summary>
        /// <param name="d"></param>
        public static void SetSigma(double d)
        {
            sigma = d;
        }

        /// <summary>
        /// Sets Mu.
        /// </summary>
        /// <param name="d"></param>
        public static void SetMu(double d)
        {
            mu = d;
        }

        /// <summary>
        /// Gets Scale.
        /// </summary>
        /// <returns></returns>
        public static double Scale()
        {
            return scale;
        }

        /// <summary>
        /// Sets Scale.
        /// </summary>
        /// <param name="d"></param>
        public static void SetScale(double d)
        {
            scale = d;
        }
        #endregion

        ///  Defines a type for our functions.
        private delegate double BasisFunction(double x, double y);

        /// <summary>
        /// All bicubic functions.
        /// </summary>
        private readonly BasisFunction[,] basisFunctions = { { Basis00, Basis01, Basis02 }, { Basis10, Basis11, Basis12 }, { Basis20, Basis21, Basis22 } };

        /// <summary>
        /// Sobel kernels for the y and x directions.
        /// </summary>
        private double[,] kernelY = { { -1, -2, -1 }, { 0, 0, 0 }, { 1, 2, 1 } };

        private double[,] kernelX = { { -1, 0, 1 }, { -2, 0, 2 }, { -1, 0, 1 } };

        /// <summary>
        /// Create a BicubicSurface instance.
        /// </summary>
        /// <param name="pic"></param>
        public BicubicSurface(SurfacePoint[,] pic)
        {
            if (pic == null)
            {
                throw new ArgumentNullException(StringTable.d(2013400093));
            }
            Validate(pic);

            // The step is taken from the first pair of points. Validate runs first, so the grid is
            // known to be at least 3x3 and increasing.
            stepX = pic[1, 0].d() - pic[0, 0].d();
            stepY = pic[0, 1].v() - pic[0, 0].v();
            var rows = pic.GetLength(0);
            var width = pic.GetLength(1);
            // One extra row and column is allocated, and data is placed from index 1, so index 0
            // is an empty border. Cells are therefore addressed from 1.
            points = new SurfacePoint[rows + 1, width + 1];

            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < width; j++)
                {
                    var cur = pic[i, j];
                    var point = new SurfacePoint();
                    point.d(cur.d());
                    point.v(cur.v());
                    point.c(cur.c());
                    point.t(cur.t());
                    point.n(cur.n());
                    point.B(cur.B());
                    points[i + 1, j + 1] = point;
                }
            }
        }

        #region mr

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis00(double x, double y)
        {
            // Each basis blends two rational cubic terms, weighted by Mu and 1 - Mu. When x and y
            // are both 0, the denominators are Rho and Sigma, which must not be zero.
            return ((1 - x) * (1 - x) * (x + Rho()) * (1 - y) * (1 - y) * (1 + y) * Mu() / ((1 - x) * Rho() + x)) + ((1 + x) * (1 - x) * (1 - x) * (1 - y) * (1 - y) * (y + Sigma()) * (1 - Mu()) / ((1 - y) * Sigma() + y));
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis01(double x, double y)
        {
            return ((1 - x) * (1 - x) * (x + Rho()) * y * (1 + (2 * y) - (2 * y * y)) * Mu() / ((1 - x) * Rho() + x)) + ((1 - x) * (1 - x) * (1 + x) * y * ((3 * y) - (2 * y * y) + ((1 - y) * Sigma())) * (1 - Mu()) / ((1 - y) * Sigma() + y));
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis02(double x, double y)
        {
            return -((1 - x) * (1 - x) * (x + Rho()) * y * y * (1 - y) * Mu() / ((1 - x) * Rho() + x)) - ((1 - x) * (1 - x) * (1 + x) * y * y * (1 - y) * (1 - Mu()) / ((1 - y) * Sigma() + y));
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis10(double x, double y)
        {
            return x * ((3 * x) - (2 * x * x) + ((1 - x) * Rho())) * (1 - y) * (1 - y) * (1 + y) * Mu() / ((1 - x) * Rho() + x) + x * (1 + (2 * x) - (2 * x * x)) * (1 - y) * (1 - y) * (y + Sigma()) * (1 - Mu()) / ((1 - y) * Sigma() + y);
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis11(double x, double y)
        {
            return (x * ((3 * x) - (2 * x * x) + ((1 - x) * Rho())) * y) * (1 + (2 * y) - (2 * y * y)) * Mu() / ((1 - x) * Rho() + x) + x * (1 + (2 * x) - (2 * x * x)) * y * ((3 * y) - (2 * y * y) + ((1 - y) * Sigma())) * (1 - Mu()) / ((1 - y) * Sigma() + y);
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis12(double x, double y)
        {
            return -(x * ((3 * x) - (2 * x * x) + ((1 - x) * Rho())) * y * y * (1 - y) * Mu()) / ((1 - x) * Rho() + x) - x * (1 + (2 * x) - (2 * x * x)) * y * y * (1 - y) * (1 - Mu()) / ((1 - y) * Sigma() + y);
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis20(double x, double y)
        {
            return -(x * x * (1 - x) * (1 - y) * (1 - y) * (1 + y) * Mu()) / ((1 - x) * Rho() + x) - (x * x) * (1 - x) * (1 - y) * (1 - y) * (y + Sigma()) * (1 - Mu()) / ((1 - y) * Sigma() + y);
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis21(double x, double y)
        {
            return (-(x * x) * (1 - x) * y) * (1 + (2 * y) - (2 * y * y)) * Mu() / ((1 - x) * Rho() + x) - x * x * (1 - x) * y * ((3 * y) - (2 * y * y) + ((1 - y) * Sigma())) * (1 - Mu()) / ((1 - y) * Sigma() + y);
        }

        /// <summary>
        /// Function 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double Basis22(double x, double y)
        {
            return x * x * (1 - x) * y * y * (1 - y) * Mu() / ((1 - x) * Rho() + x) + x * x * (1 - x) * y * y * (1 - y) * (1 - Mu()) / ((1 - y) * Sigma() + y);
        }
        #endregion

        /// <summary>
        /// Check our window for correct.
        /// </summary>
        /// <param name="pic"></param>
        private void Validate(SurfacePoint[,] pic)
        {
            var j = pic.GetLength(0);
            var k = pic.GetLength(1);
            // At least a 3x3 grid is needed, because the surface blends a 3x3 neighbourhood.
            if (j < 3 || k < 3)
            {
                throw new InvalidGridException(String.Format(StringTable.d(2013400509), 3));
            }

            for (int y = 0; y < k - 1; y++)
            {
                for (int x = 0; x < j - 1; x++)
                {
                    // The grid must strictly increase along both axes, with rows and columns
                    // aligned to within 1e-8.
                    if (!(((pic[x, y].d() < pic[x + 1, y].d()) &&
                       (Math.Abs(pic[x, y].v() - pic[x + 1, y].v()) <= 1e-8))
                       &&
                       ((Math.Abs(pic[x, y].d() - pic[x, y + 1].d()) <= 1e-8) &&
                        (pic[x, y].v() < pic[x, y + 1].v()))
                       &&
                       ((pic[x, y].d() < pic[x + 1, y + 1].d()) &&
                        (pic[x, y].v() < pic[x + 1, y + 1].v()))))
                        throw new InvalidGridException(StringTable.d(2013400188));
                }
            }
        }

        /// <summary>
        /// Get column.
        /// </summary>
        /// <returns></returns>
        public int GetCellRows()
        {
            // Subtracts the border slot and the last row, so the result is the number of cells
            // that have a right neighbour.
            return points.GetLength(0) - 2;
        }

        /// <summary>
        /// Get row.
        /// </summary>
        /// <returns></returns>
        public int GetCellColumns()
        {
            return points.GetLength(1) - 2;
        }

        /// <summary>
        /// Bicubic interpolation at arbitrary point
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <returns></returns>
        public double[] Evaluate(int x, int y, double x1, double y1)
        {
            // The 3x3 neighbourhood starting at (x, y) must fit inside the bordered array.
            if (x < 1 || y < 1 || (x + 3) > points.GetLength(0) || (y + 3) > points.GetLength(1))
            {
                throw new DecodeException3(String.Format(StringTable.d(2013400567), x, y));
            }

            // Only points up to one step beyond the anchor point are accepted; t and u are then at
            // most 1.
            if (((x1 - points[x, y].d()) > stepX) ||
            ((y1 - points[x, y].v()) > stepY))
            {
                throw new InvalidGridException(StringTable.d(2013400519));
            }

            var t1 = (x1 - points[x, y].d()) / stepX;
            var u2 = (y1 - points[x, y].v()) / stepY;
            var pb = new double[4];

            for (var j = 0; j < 3; j++)
            {
                for (var i = 0; i < 3; i++)
                {
                    var cur = points[x + j, y + i];

                    var f = basisFunctions[j, i](t1, u2);
                    pb[0] += f * cur.c();
                    pb[1] += f * cur.t();
                    pb[2] += f * cur.n();
                    pb[3] += f * cur.B();
                }
            }

            for (var i = 0; i < 4; ++i)
            {
                // Channel values are clamped to the 16-bit range.
                pb[i] = Math.Max(Math.Min(pb[i], 65535), 0);
            }

            return pb;
        }

        /// <summary>
        /// Bilinear interpolation at the center of a pixel
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public double[] GetCellAverage(int x, int y)
        {
            // Averages the four corner points of the cell and then multiplies by Scale.
            return new[]
            {
                (points[x, y].c() + points[x + 1, y].c() + points[x, y + 1].c() + points[x + 1, y + 1].c())/4*Scale(),
                (points[x, y].t() + points[x + 1, y].t() + points[x, y + 1].t() + points[x + 1, y + 1].t())/4*Scale(),
                (points[x, y].n() + points[x + 1, y].n() + points[x, y + 1].n() + points[x + 1, y + 1].n())/4*Scale(),
                (points[x, y].B() + points[x + 1, y].B() + points[x, y + 1].B() + points[x + 1, y + 1].B())/ 4*Scale()
            };
        }

        /// <summary>
        /// Return a coordinates a center.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="xc"></param>
        /// <param name="yc"></param>
        public void GetCellCenter(int x, int y, out double xc, out double yc)
        {
            xc = points[x, y].d() + (stepX / 2);
            yc = points[x, y].v() + (stepY / 2);
        }

        /// <summary>
        /// Approximation of the Sobel gradients using the average of bilinear interpolations
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public double[] GetGradientMagnitude(int x, int y)
        {
            var cRgb = new double[4];
            // Cells whose 3x3 neighbourhood would reach the border return zero gradients.
            if (x < 2 || y < 2 || x >= GetCellRows() || y >= GetCellColumns())
            {
                return cRgb;
            }

            var gx = new[] { 0.0, 0.0, 0.0, 0.0 };
            var gy = new[] { 0.0, 0.0, 0.0, 0.0 };
            for (int i = 0; i < kernelY.GetLength(0); i++)
            {
                for (int j = 0; j < kernelY.GetLength(0); j++)
                {
                    var f = GetCellAverage(j + x - 1, i + y - 1);
                    var g = GetCellAverage(j + x - 1, i + y - 1);

                    var yMat = kernelY[j, i];
                    var xMat = kernelX[j, i];

                    for (int c = 0; c < 4; ++c)
                    {
                        gx[c] += f[c] * yMat;
                        gy[c] += g[c] * xMat;
                    }
                }
            }

            for (var i = 0; i < 4; ++i)
            {
                cRgb[i] = Math.Sqrt(gx[i] * gx[i] + gy[i] * gy[i]);
            }

            return cRgb;
        }
    }

    /// <summary>
    /// Samples the window at a point.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public delegate double[] SampleFunction(double x, double y);
}
