/*
 * Refines a resized ARGB image by recomputing pixels from 7 by 7 grids of samples taken at every
 * second pixel, and also reads and writes a two-integer font id record. Filter resizes with a
 * Lanczos-kernel ResizeFilter, then ApplySurface copies the result and runs the row starts through
 * Parallel.For. For each row and column start, an InterpolationSurface is built from the copy, and
 * ComputePixel blends four evaluations of its centre cell using edge-aware weights. The packed
 * result goes back into the pinned output array. The tuning constants for the weights and the
 * basis polynomials are static, so every instance and thread shares them.
 * UniversalFontIdSerializer is independent of the image code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

internal sealed partial class ImageSurfaceProcessor : IIntFilter
{
    /// <summary>
    /// Backs Get/SetSpatialDecay, the divisor of squared centre distances in ComputeSpatialWeights.
    /// Being static, a change applies to every instance, including rows already running in
    /// parallel.
    /// </summary>
    private static double SigmaByGeometricDistance;
    /// <summary>
    /// Backs Get/SetGradientScale, the divisor of the squared gradient magnitude in
    /// ComputeGradientWeights.
    /// </summary>
    private static double SigmaByColorDistance;
    /// <summary>
    /// Backs Get/SetColorDecay, the divisor of squared second differences in ComputeEdgeWeights.
    /// With any of these divisors at zero, a zero difference gives 0/0, and that weight becomes
    /// NaN.
    /// </summary>
    private static double SigmaByPointDistance;
    static ImageSurfaceProcessor()
    {
        SetSpatialDecay(1981.000000001);
        SetGradientScale(127.500000001);
        SetColorDecay(46.000000001);
    }

    public static double GetSpatialDecay()
    {
        return SigmaByGeometricDistance;
    }

    public static void SetSpatialDecay(double value)
    {
        SigmaByGeometricDistance = value;
    }

    public static double GetGradientScale()
    {
        return SigmaByColorDistance;
    }

    public static void SetGradientScale(double value)
    {
        SigmaByColorDistance = value;
    }

    public static double GetColorDecay()
    {
        return SigmaByPointDistance;
    }

    public static void SetColorDecay(double value)
    {
        SigmaByPointDistance = value;
    }

    /// <summary>
    /// A null buffer throws before any resizing. The resized array is refined in place, and that
    /// same array is returned.
    /// </summary>
    public int[] Filter(int[] pixelsBuffer, int width, int height, int windowSize)
    {
        if (pixelsBuffer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824598));
        }

        var resizeFilter = new ResizeFilter(new LanczosKernel());
        var operations = resizeFilter.Filter(pixelsBuffer, width, height, windowSize);

        // ApplySurface uses its second argument as row stride and column limit and its third as
        // row limit; here those are height and windowSize.
        this.ApplySurface(operations, height, windowSize);

        return operations;
    }

    /// <summary>
    /// Reads every surface from a copy and writes into operations, so a pixel written by one row
    /// never feeds another row's surfaces. The copy must exist before RunPinned starts the parallel
    /// work.
    /// </summary>
    private unsafe void ApplySurface(int[] operations, int width, int height)
    {
        var pars = new ParallelRowContext();
        pars.Owner = this;
        pars.Width = width;
        // CreateSurface reads up to 12 pixels past its start in each direction (7 samples, 2
        // apart), so the last start is 13 short of the edge. With 20 columns, InnerCount is 8,
        // starts run 0 to 7, and the last sample is at column 19. A size of 12 or less gives a
        // count of zero or below, and nothing is processed.
        pars.ParallelCount = height - 12;
        pars.InnerCount = pars.Width - 12;
        pars.SourcePixels = new int[operations.Length];
        Array.Copy(operations, pars.SourcePixels, operations.Length);

        // ProcessRows receives the pinned pointer to operations as its target, and every row
        // writes through it.
        NativeMemory.RunPinned(operations, null, new NativeMemory.IntPointerAction(pars.ProcessRows));
    }

    /// <summary>
    /// Builds a 7 by 7 grid from every second pixel, starting at column idx and row idy. The grid
    /// is stored as [column, row], so the first index follows x, which is the layout EvaluateCell
    /// and ValidateSamples read.
    /// </summary>
    private InterpolationSurface CreateSurface(int[] pixelsBuffer, int width, int idx, int idy)
    {
        if (pixelsBuffer == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824621));
        }

        const int windowSize = 7;

        var color = new SixValueSettings[windowSize, windowSize];
        for (var index = 0; index < windowSize; index++)
        {
            // Rows step by two: with idy 5 the rows read are 5, 7 and so on up to 17.
            var y = idy + index + index;
            for (var i = 0; i < windowSize; i++)
            {
                var x = idx + i + i;

                // width is the row stride. There is no bounds check here, so an index outside the
                // array throws from the array access.
                var argb = pixelsBuffer[y * width + x];
                var sample = new SixValueSettings();
                // Coordinates are pixel centres: column 6 is stored as 6.5.
                sample.SetValueOne(x + 0.5);
                sample.SetValueTwo(y + 0.5);
                // Channel bytes are split from the top down, with ValueThree holding bits 24 to 31
                // and ValueSix bits 0 to 7. ComputePixel and RowWriter pack them back in the same
                // order.
                sample.SetValueThree((byte)(argb >> 24));
                sample.SetValueFour((byte)(argb >> 16));
                sample.SetValueFive((byte)(argb >> 8));
                sample.SetValueSix((byte)argb);
                color[i, index] = sample;
            }
        }

        return new InterpolationSurface(color);
    }

    /// <summary>
    /// Returns ten entries in the layout shared with the gradient and edge lists. Entry 0 is a zero
    /// pad, and entries 1 to 9 are cells (2,2) to (4,4) in row order with x varying fastest, so
    /// entry 5 is the centre.
    /// </summary>
    private List<double> ComputeSpatialWeights(InterpolationSurface surface)
    {
        if (surface == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824608));
        }

        var gaussianCoefficients = new List<double>
                                   {
                                       0.0
                                   };

        double centerPointX;
        double centerPointY;
        surface.GetCellCenter(3, 3, out centerPointX, out centerPointY);
        for (var idy = 2; idy < 5; idy++)
        {
            for (var idx = 2; idx < 5; idx++)
            {
                double x;
                double y;
                surface.GetCellCenter(idx, idy, out x, out y);
                // GetCellCenter adds the same half cell to both points, so only sample spacing
                // counts. For a CreateSurface grid, a side neighbour is 2 away, giving exp(-4 /
                // 1981.000000001) ≈ 0.99798, and a diagonal one gives exp(-8 / 1981.000000001) ≈
                // 0.99597.
                gaussianCoefficients.Add(
                    Math.Exp(
                        -((x - centerPointX) *
                          (x - centerPointX) +
                          (y - centerPointY) *
                          (y - centerPointY)) / GetSpatialDecay()));
            }
        }

        // The centre is zeroed, and ComputeWeights also leaves entry 5 out of every sum.
        gaussianCoefficients[5] = 0.0;

        return gaussianCoefficients;
    }

    /// <summary>
    /// Same ten-entry layout, with one four-channel array per cell. A magnitude of 0 gives weight
    /// 1, and a magnitude of 10 gives exp(-100 / 127.5) ≈ 0.456.
    /// </summary>
    private List<double[]> ComputeGradientWeights(InterpolationSurface surface)
    {
        if (surface == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824631));
        }

        var gaussianCoefficients = new List<double[]>
                                   {
                                       new double[4]
                                   };

        for (var idy = 2; idy < 5; idy++)
        {
            for (var idx = 2; idx < 5; idx++)
            {
                var color = surface.ComputeGradientMagnitude(idx, idy);
                for (var index = 0; index < color.Length; index++)
                {
                    // ComputeGradientMagnitude returns a new array on each call, so overwriting it
                    // here changes nothing in the surface.
                    color[index] =
                        Math.Exp(
                            -(color[index] * color[index]) / GetGradientScale());
                }

                gaussianCoefficients.Add(color);
            }
        }

        gaussianCoefficients[5] = new double[4];

        return gaussianCoefficients;
    }

    /// <summary>
    /// Measures, per channel, how much the centre cell's ComputeGradient value bends across four
    /// lines through it. The lines are the diagonal (2,2)-(4,4), the column (3,2)-(3,4), the
    /// anti-diagonal (4,2)-(2,4) and the row (2,3)-(4,3).
    /// </summary>
    private List<double[]> ComputeEdgeWeights(InterpolationSurface surface)
    {
        if (surface == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824522));
        }

        // Ten arrays in the shared layout; entries 0 and 5 stay zero.
        var edgeArr = new[] { new double[4], new double[4], new double[4], new double[4], new double[4], new double[4], new double[4], new double[4], new double[4], new double[4] };

        var centerEdgeColor = surface.ComputeGradient(3, 3);
        var upperEdgeColor = surface.ComputeGradient(2, 2);
        var lowerEdgeColor = surface.ComputeGradient(4, 4);
        var leftEdgeColor = surface.ComputeGradient(3, 2);
        var rightEdgeColor = surface.ComputeGradient(3, 4);
        var upperLeftEdgeColor = surface.ComputeGradient(4, 2);
        var lowerRightEdgeColor = surface.ComputeGradient(2, 4);
        var upperRightEdgeColor = surface.ComputeGradient(2, 3);
        var lowerLeftEdgeColor = surface.ComputeGradient(4, 3);

        for (var index = 0; index < 4; index++)
        {
            // Each value is twice the centre gradient minus two opposite gradients. If all three
            // are 6, the value is 0 and the weight is exp(0) = 1.
            var edgeUpperLeft = 2d * centerEdgeColor[index] - upperEdgeColor[index] - lowerEdgeColor[index];
            var edgeLeft = 2d * centerEdgeColor[index] - leftEdgeColor[index] - rightEdgeColor[index];
            var edgeUpper = 2d * centerEdgeColor[index] - upperLeftEdgeColor[index] - lowerRightEdgeColor[index];
            var edgeUpperRight = 2d * centerEdgeColor[index] - upperRightEdgeColor[index] - lowerLeftEdgeColor[index];
            // With the default decay, a second difference of 3 gives exp(-9 / 46.000000001) ≈
            // 0.822.
            edgeUpperLeft = Math.Exp(-edgeUpperLeft * edgeUpperLeft / GetColorDecay());
            edgeLeft = Math.Exp(-edgeLeft * edgeLeft / GetColorDecay());
            edgeUpper = Math.Exp(-edgeUpper * edgeUpper / GetColorDecay());
            edgeUpperRight = Math.Exp(-edgeUpperRight * edgeUpperRight / GetColorDecay());

            edgeArr[0][index] = edgeArr[5][index] = 0;
            // Cells on opposite sides of the centre share a weight. Entries 1 and 9 take the
            // diagonal value, 2 and 8 the column value, 3 and 7 the anti-diagonal value, and 4 and
            // 6 the row value.
            edgeArr[1][index] = edgeUpperLeft;
            edgeArr[2][index] = edgeLeft;
            edgeArr[3][index] = edgeUpper;
            edgeArr[4][index] = edgeUpperRight;
            edgeArr[6][index + 0] = edgeUpperRight;
            edgeArr[7][index + 0] = edgeUpper;
            edgeArr[8][index + 0] = edgeLeft;
            edgeArr[9][index + 0] = edgeUpperLeft;
        }

        return new List<double[]> { edgeArr[0], edgeArr[1], edgeArr[2], edgeArr[3], edgeArr[4], edgeArr[5], edgeArr[6], edgeArr[7], edgeArr[8], edgeArr[9] };
    }

    /// <summary>
    /// Multiplies the three lists entry by entry and channel by channel, then turns the products
    /// into four per-channel factors, one per quadrant. gaussianCoefficients uses entries 6, 8, 9
    /// (larger x, larger y). gaussianEdge uses 4, 7, 8 (smaller x, larger y). gaussianJac uses 1,
    /// 2, 4 (smaller x and y). gaussianEdgeJac uses 2, 3, 6 (larger x, smaller y). Each output
    /// array needs length 4.
    /// </summary>
    private void ComputeWeights(InterpolationSurface gdp, double[] gaussianCoefficients, double[] gaussianEdge, double[] gaussianJac, double[] gaussianEdgeJac)
    {
        if (gdp == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312824513));
        }

        var gcCollection = ComputeSpatialWeights(gdp);
        var gscCollection = ComputeGradientWeights(gdp);
        var gseCollection = this.ComputeEdgeWeights(gdp);
        var newGaussianCoefficients = new List<double[]>();
        // All three lists have ten entries, so one index walks them together.
        for (var index = 0; index < gcCollection.Count; index++)
        {
            var gc = gcCollection[index];
            var gsc = gscCollection[index];
            var gse = gseCollection[index];
            var list = new double[4];
            for (var i = 0; i < 4; i++)
            {
                list[i] = gc * gsc[i] * gse[i];
            }

            newGaussianCoefficients.Add(list);
        }

        for (var index = 0; index < 4; index++)
        {
            // A corner cell belongs to one quadrant and a side cell to two, so sides count twice
            // here and the four factors add up to 1. If every product is w, temp is 4w + 8w = 12w,
            // and each factor is 3w / 12w = 0.25.
            var temp = newGaussianCoefficients[1][index] + newGaussianCoefficients[3][index] + newGaussianCoefficients[7][index] + newGaussianCoefficients[9][index] + 2 * (newGaussianCoefficients[2][index] + newGaussianCoefficients[4][index] + newGaussianCoefficients[6][index] + newGaussianCoefficients[8][index]);
            // If every coefficient is zero, the four results are taken as equal.
            if (temp == 0)
            {
                gaussianCoefficients[index] = gaussianEdge[index] = gaussianJac[index] = gaussianEdgeJac[index] = 0.25;
                continue;
            }
            gaussianCoefficients[index] = (newGaussianCoefficients[6][index] + newGaussianCoefficients[8][index] + newGaussianCoefficients[9][index]) / temp;
            gaussianEdge[index] = (newGaussianCoefficients[4][index] + newGaussianCoefficients[7][index] + newGaussianCoefficients[8][index]) / temp;
            gaussianJac[index] = (newGaussianCoefficients[1][index] + newGaussianCoefficients[2][index] + newGaussianCoefficients[4][index]) / temp;
            gaussianEdgeJac[index] = (newGaussianCoefficients[2][index] + newGaussianCoefficients[3][index] + newGaussianCoefficients[6][index]) / temp;
        }
    }

    /// <summary>
    /// Evaluates the centre cell (3,3) at its centre point and at points 1 lower in x, in y and in
    /// both, then blends the four results per channel with the factors from ComputeWeights.
    /// </summary>
    private HeaderFields ComputePixel(InterpolationSurface surface)
    {
        var pars = new SurfaceSamplers();
        pars.Surface = surface;

        var fgGaussianCoefficients = new double[4];
        var fgGaussianEdge = new double[4];
        var fgGaussianJac = new double[4];
        var fgGaussianEdgeJac = new double[4];
        ComputeWeights(pars.Surface, fgGaussianCoefficients, fgGaussianEdge, fgGaussianJac, fgGaussianEdgeJac);

        // The centre point also decides the output position: its floored coordinates become
        // PaddingLeft and PaddingTop, which RowWriter uses as column and row.
        pars.Surface.GetCellCenter(3, 3, out var centerX, out var centerY);

        var get_GCs = new SurfaceSampler(pars.SampleAt);
        var get_GSCs = new SurfaceSampler(pars.SampleLeft);
        var get_GJac = new SurfaceSampler(pars.SampleCorner);
        var get_GJEs = new SurfaceSampler(pars.SampleBelow);

        // The unshifted value pairs with gaussianCoefficients, the x-shifted one with
        // gaussianEdge, the one shifted in both with gaussianJac, and the y-shifted one with
        // gaussianEdgeJac.
        var gcs = get_GCs(centerX, centerY);
        var gscs = get_GSCs(centerX, centerY);
        var gjacs = get_GJac(centerX, centerY);
        var gjds = get_GJEs(centerX, centerY);

        var fgs = new HeaderFields();
        fgs.SetPaddingLeft((int)Math.Floor(centerX));
        fgs.SetPaddingTop((int)Math.Floor(centerY));
        // The factors are non-negative ratios that sum to 1, so this is a weighted average of
        // channels EvaluateCell has already clamped. The floor and clamp keep the byte cast in
        // range. For example, values 100, 120, 140 and 160 with factors of 0.25 give 130.
        fgs.SetOpacity((byte)Math.Max(Math.Min((int)Math.Floor(fgGaussianCoefficients[0] * gcs[0] + fgGaussianEdge[0] * gscs[0] + fgGaussianJac[0] * gjacs[0] + fgGaussianEdgeJac[0] * gjds[0]), 255), 0));
        fgs.SetShadowRed((byte)Math.Max(Math.Min((int)Math.Floor(fgGaussianCoefficients[1] * gcs[1] + fgGaussianEdge[1] * gscs[1] + fgGaussianJac[1] * gjacs[1] + fgGaussianEdgeJac[1] * gjds[1]), 255), 0));
        fgs.SetShadowGreen((byte)Math.Max(Math.Min((int)Math.Floor(fgGaussianCoefficients[2] * gcs[2] + fgGaussianEdge[2] * gscs[2] + fgGaussianJac[2] * gjacs[2] + fgGaussianEdgeJac[2] * gjds[2]), 255), 0));
        fgs.SetShadowBlue((byte)Math.Max(Math.Min((int)Math.Floor(fgGaussianCoefficients[3] * gcs[3] + fgGaussianEdge[3] * gscs[3] + fgGaussianJac[3] * gjacs[3] + fgGaussianEdgeJac[3] * gjds[3]), 255), 0));

        return fgs;
    }

    /// <summary>
    /// State filled once by ApplySurface and then only read by every row task. ParallelCount is the
    /// number of row starts, and InnerCount the number of column starts per row.
    /// </summary>
    private sealed class ParallelRowContext
    {
        public int ParallelCount;
        public ImageSurfaceProcessor Owner;
        public int[] SourcePixels;
        public int Width;
        public int InnerCount;

        /// <summary>
        /// Runs WriteRow for row starts 0 to ParallelCount - 1, possibly at the same time. The one
        /// RowWriter holding the target pointer serves every iteration.
        /// </summary>
        internal unsafe void ProcessRows(int* target, int* secondary)
        {
            var pars = new RowWriter();
            pars.Context = this;
            pars.Target = target;
            Parallel.For(0, ParallelCount, new Action<int>(pars.WriteRow));
        }
    }

    [DefaultMember("Item")]
    private sealed partial class InterpolationSurface
    {
        /// <summary>
        /// EvaluateCell divides point offsets by the cell size, and GetCellCenter adds half of it.
        /// </summary>
        private readonly double cellWidth;
        private readonly double cellHeight;
        /// <summary>
        /// basisFunctions[i, j] weights sample (x + i, y + j) in EvaluateCell.
        /// </summary>
        private readonly BasisFunction[,] basisFunctions;
        /// <summary>
        /// Indexed [x, y]. ValueOne and ValueTwo hold a sample's coordinates, and ValueThree to
        /// ValueSix hold its four channels.
        /// </summary>
        private SixValueSettings[,] colorMatrix;
        /// <summary>
        /// Kernels that ComputeGradientMagnitude applies in x and y. Its loops take both bounds
        /// from cxMatrix.GetLength(0).
        /// </summary>
        private double[,] cxMatrix;
        private double[,] cyMatrix;
        /// <summary>
        /// Static shape parameters shared by every surface: gaussianSigma is ShapeA, gaussianJac is
        /// ShapeB, gaussianEdge is BlendFactor and gaussianEdgeJac is DerivativeScale.
        /// </summary>
        private static double gaussianSigma;
        private static double gaussianJac;
        private static double gaussianEdge;
        private static double gaussianEdgeJac;
        static InterpolationSurface()
        {
            SetShapeA(1e-9);
            SetShapeB(24688.140000001);
            SetBlendFactor(2.958360001);
            SetDerivativeScale(0.030);
        }

        public static double GetShapeA()
        {
            return gaussianSigma;
        }

        /// <summary>
        /// ShapeA must stay nonzero: the basis denominator (1 - u) * ShapeA + u equals ShapeA at u
        /// = 0.
        /// </summary>
        public static void SetShapeA(double val)
        {
            gaussianSigma = val;
        }

        public static double GetShapeB()
        {
            return gaussianJac;
        }

        /// <summary>
        /// ShapeB must stay nonzero for the same reason at v = 0.
        /// </summary>
        public static void SetShapeB(double val)
        {
            gaussianJac = val;
        }

        public static double GetBlendFactor()
        {
            return gaussianEdge;
        }

        /// <summary>
        /// Every basis function is BlendFactor times a term in u plus (1 - BlendFactor) times a
        /// term in v. Above 1, as with the default 2.958360001, the second term gets a negative
        /// factor.
        /// </summary>
        public static void SetBlendFactor(double val)
        {
            gaussianEdge = val;
        }

        public static double GetDerivativeScale()
        {
            return gaussianEdgeJac;
        }

        /// <summary>
        /// Scales the 2 by 2 averages from ComputeGradient, and so also the inputs of
        /// ComputeGradientMagnitude and ComputeEdgeWeights.
        /// </summary>
        public static void SetDerivativeScale(double val)
        {
            gaussianEdgeJac = val;
        }

        /// <summary>
        /// For a 7 by 7 grid this is 5; ComputeGradientMagnitude accepts only indexes below it.
        /// </summary>
        public int GetMaxRowIndex()
        {
            return colorMatrix.GetLength(0) - 2;
        }

        public int GetMaxColumnIndex()
        {
            return colorMatrix.GetLength(1) - 2;
        }

        /// <summary>
        /// Interpolates the four channels at (px, py) from the 3 by 3 samples starting at (x, y).
        /// The point's offset from sample (x, y) is taken as a fraction of the cell size.
        /// </summary>
        public double[] EvaluateCell(int x, int y, double px, double py)
        {
            // x + 3 ≤ length keeps samples x to x + 2 inside the grid. With 7 samples per side, x
            // and y may be 1 to 4, and ComputePixel passes 3.
            if (x < 1 || y < 1 || x + 3 > colorMatrix.GetLength(0) || y + 3 > colorMatrix.GetLength(1))
            {
                throw new SelneNo.CoreExceptions.IndexOutOFRangeException(string.Format(StringDecoder.DecodeString(312824830), x, y));
            }

            // Only offsets past the far edge of the cell are rejected. An offset before sample (x,
            // y) passes and gives a negative fraction.
            if (px - colorMatrix[x, y].GetValueOne() > cellWidth || py - colorMatrix[x, y].GetValueTwo() > cellHeight)
            {
                throw new SelneNo.CoreExceptions.ImageException(StringDecoder.DecodeString(312824750));
            }

            var sx = (px - colorMatrix[x, y].GetValueOne()) / cellWidth;
            var sy = (py - colorMatrix[x, y].GetValueTwo()) / cellHeight;

            var c = new double[4];
            for (var index = 0; index < 3; index++)
            {
                for (var i = 0; i < 3; i++)
                {
                    var sample = colorMatrix[x + index, y + i];
                    var w = basisFunctions[index, i](sx, sy);
                    c[0] += w * sample.GetValueThree();
                    c[1] += w * sample.GetValueFour();
                    c[2] += w * sample.GetValueFive();
                    c[3] += w * sample.GetValueSix();
                }
            }

            for (var index = 0; index < 4; index++)
            {
                // Basis weights can be negative, so the sums can leave 0..255; each channel is
                // clamped.
                c[index] = Math.Max(Math.Min(c[index], 255), 0);
            }

            return c;
        }

        /// <summary>
        /// Averages each channel over samples (x, y) to (x + 1, y + 1) and scales by
        /// DerivativeScale, so x and y may be at most length - 2. For example, four samples of 200
        /// give 800 / 4 * 0.030 = 6.
        /// </summary>
        public double[] ComputeGradient(int x, int y)
        {
            var c = new double[4];

            var pxTotal = colorMatrix[x, y].GetValueThree() + colorMatrix[x + 1, y].GetValueThree() + colorMatrix[x, y + 1].GetValueThree() + colorMatrix[x + 1, y + 1].GetValueThree();
            c[0] = pxTotal / 4 * GetDerivativeScale();

            var pyTotal = colorMatrix[x, y].GetValueFour() + colorMatrix[x + 1, y].GetValueFour() + colorMatrix[x, y + 1].GetValueFour() + colorMatrix[x + 1, y + 1].GetValueFour();
            c[1] = pyTotal / 4 * GetDerivativeScale();

            var psTotal = colorMatrix[x, y].GetValueFive() + colorMatrix[x + 1, y].GetValueFive() + colorMatrix[x, y + 1].GetValueFive() + colorMatrix[x + 1, y + 1].GetValueFive();
            c[2] = psTotal / 4 * GetDerivativeScale();

            var poTotal = colorMatrix[x, y].GetValueSix() + colorMatrix[x + 1, y].GetValueSix() + colorMatrix[x, y + 1].GetValueSix() + colorMatrix[x + 1, y + 1].GetValueSix();
            c[3] = poTotal / 4 * GetDerivativeScale();
            return c;
        }

        /// <summary>
        /// Adds half a cell to the stored coordinates: a sample at 6.5 has its centre at 6.5 +
        /// cellWidth / 2.
        /// </summary>
        public void GetCellCenter(int x, int y, out double px, out double py)
        {
            px = colorMatrix[x, y].GetValueOne() + cellWidth / 2;
            py = colorMatrix[x, y].GetValueTwo() + cellHeight / 2;
        }

        /// <summary>
        /// Convolves ComputeGradient values from one cell before (x, y) with cxMatrix and cyMatrix.
        /// For each channel it returns the length of the resulting pair.
        /// </summary>
        public double[] ComputeGradientMagnitude(int x, int y)
        {
            var g = new double[4];

            int index;

            // Border cells return zeros, which ComputeGradientWeights turns into weight 1. On a 7
            // by 7 grid, only 2 to 4 pass, which are exactly the cells that ComputeGradientWeights
            // requests.
            if (x < 2 || y < 2 || x >= GetMaxRowIndex() || y >= GetMaxColumnIndex())
            {
                return g;
            }

            var tempx = new double[4];
            var tempy = new double[4];
            for (var idy = 0; idy < cxMatrix.GetLength(0); idy++)
            {
                for (var idx = 0; idx < cxMatrix.GetLength(0); idx++)
                {
                    // ComputeGradient also reads the next column and row, one past the kernel
                    // position.
                    var ex = ComputeGradient(idx + x - 1, idy + y - 1);
                    var ey = ComputeGradient(idx + x - 1, idy + y - 1);
                    var gx = cxMatrix[idx, idy];
                    var gy = cyMatrix[idx, idy];

                    // Combine cx and cy
                    for (index = 0; index < 4; index++)
                    {
                        tempx[index] += ex[index] * gx;
                        tempy[index] += ey[index] * gy;
                    }
                }
            }

            for (index = 0; index < 4; index++)
            {
                // Sums of 3 and 4 give a magnitude of 5.
                g[index] = Math.Sqrt(tempx[index] * tempx[index] + tempy[index] * tempy[index]);
            }

            return g;
        }

        /// <summary>
        /// At u = v = 0, the factor (u + ShapeA) cancels the denominator ShapeA, so Basis1(0, 0) =
        /// BlendFactor + (1 - BlendFactor) = 1.
        /// </summary>
        private static double Basis1(double u, double v)
        {
            var a = (1d - u) * (1d - u);
            return a * (u + GetShapeA()) * (1d - v) * (1d - v) * (1d + v) * GetBlendFactor() / ((1d - u) * GetShapeA() + u)
                   + (1d + u) * (1d - u) * (1d - u) * (1d - v) * (1d - v) * (v + GetShapeB()) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// Both terms carry a factor v, so Basis2 is 0 whenever v is 0.
        /// </summary>
        private static double Basis2(double u, double v)
        {
            var a = (1d - u) * (1d - u);
            return a * (u + GetShapeA()) * v * (1d + 2d * v - 2d * v * v) * GetBlendFactor() / ((1d - u) * GetShapeA() + u)
                   + (1d - u) * (1d - u) * (1d + u) * v * (3d * v - 2d * v * v + (1d - v) * GetShapeB()) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// Both terms carry v * v * (1 - v), so Basis3 is 0 whenever v is 0 or 1.
        /// </summary>
        private static double Basis3(double u, double v)
        {
            var a = (1d - u) * (1d - u);
            return -(a * (u + GetShapeA()) * v * v * (1d - v) * GetBlendFactor()) / ((1d - u) * GetShapeA() + u)
                   - (1d - u) * (1d - u) * (1d + u) * v * v * (1d - v) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// Both terms carry a factor u, so Basis4 is 0 at u = 0.
        /// </summary>
        private static double Basis4(double u, double v)
        {
            return u * (3d * u - 2d * u * u + (1d - u) * GetShapeA()) * (1d - v) * (1d - v) * (1d + v) * GetBlendFactor() / ((1d - u) * GetShapeA() + u)
                   + u * (1d + 2d * u - 2d * u * u) * (1d - v) * (1d - v) * (v + GetShapeB()) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// At u = v = 1 both denominators become 1 and each cubic factor becomes 1, so Basis5(1, 1)
        /// = BlendFactor + (1 - BlendFactor) = 1.
        /// </summary>
        private static double Basis5(double u, double v)
        {
            return u * (3d * u - 2d * u * u + (1d - u) * GetShapeA()) * v * (1d + 2d * v - 2d * v * v) * GetBlendFactor() / ((1d - u) * GetShapeA() + u)
                   + u * (1d + 2d * u - 2d * u * u) * v * (3d * v - 2d * v * v + (1d - v) * GetShapeB()) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// Zero whenever v is 0 or 1, through v * v * (1 - v).
        /// </summary>
        private static double Basis6(double u, double v)
        {
            return -(u * (3d * u - 2d * u * u + (1d - u) * GetShapeA()) * v * v * (1d - v) * GetBlendFactor()) / ((1d - u) * GetShapeA() + u)
                   - u * (1d + 2d * u - 2d * u * u) * v * v * (1d - v) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// The factor u * u * (1 - u) makes Basis7 to Basis9 zero whenever u is 0 or 1.
        /// </summary>
        private static double Basis7(double u, double v)
        {
            return -(u * u * (1d - u) * (1d - v) * (1d - v) * (1d + v) * GetBlendFactor()) / ((1d - u) * GetShapeA() + u)
                   - u * u * (1d - u) * (1d - v) * (1d - v) * (v + GetShapeB()) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        private static double Basis8(double u, double v)
        {
            return -(u * u * (1d - u) * v * (1d + 2d * v - 2d * v * v) * GetBlendFactor()) / ((1d - u) * GetShapeA() + u)
                   - u * u * (1d - u) * v * (3d * v - 2d * v * v + (1d - v) * GetShapeB()) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// Also carries v * v * (1 - v), so it is zero on every edge of the cell.
        /// </summary>
        private static double Basis9(double u, double v)
        {
            return u * u * (1d - u) * v * v * (1d - v) * GetBlendFactor() / ((1d - u) * GetShapeA() + u)
                   + u * u * (1d - u) * v * v * (1d - v) * (1d - GetBlendFactor()) / ((1d - v) * GetShapeB() + v);
        }

        /// <summary>
        /// Throws unless the grid is at least 3 by 3 and laid out as [x, y]. Along the first index,
        /// ValueOne must rise strictly while ValueTwo stays within 1e-8. Along the second, ValueOne
        /// must stay within 1e-8 while ValueTwo rises, and each diagonal neighbour must be larger
        /// in both. A CreateSurface grid meets this, since its coordinates rise by 2 per step.
        /// </summary>
        private void ValidateSamples(SixValueSettings[,] colors)
        {
            var h = colors.GetLength(0);
            var w = colors.GetLength(1);

            if (h < 3 || w < 3)
            {
                throw new SelneNo.CoreExceptions.ImageException(string.Format(StringDecoder.DecodeString(312824756), 3));
            }

            for (var index = 0; index < h - 1; index++)
            {
                for (var i = 0; i < w - 1; i++)
                {
                    if (
                        !(colors[index, i].GetValueOne() < colors[index + 1, i].GetValueOne()) ||
                        !(Math.Abs(
                              colors[index, i].GetValueTwo() -
                              colors[index + 1, i].GetValueTwo()) <= 1e-8) || !(Math.Abs(
                              colors[index, i].GetValueOne() - colors[index, i + 1].GetValueOne()) <=
                                                                                          1e-8) ||
                        !(colors[index, i].GetValueTwo() < colors[index, i + 1].GetValueTwo()) ||
                        !(colors[index, i].GetValueOne() < colors[index + 1, i + 1].GetValueOne()) ||
                        !(colors[index, i].GetValueTwo() < colors[index + 1, i + 1].GetValueTwo()))
                    {
                        throw new SelneNo.CoreExceptions.ImageException(StringDecoder.DecodeString(312824695));
                    }
                }
            }
        }

        /// <summary>
        /// Nine static slots of the BasisFunction type, one per Basis method.
        /// </summary>
        internal static class BasisRegistry
        {
            public static BasisFunction Kernel1;
            public static BasisFunction Kernel2;
            public static BasisFunction Kernel3;
            public static BasisFunction Kernel4;
            public static BasisFunction Kernel5;
            public static BasisFunction Kernel6;
            public static BasisFunction Kernel7;
            public static BasisFunction Kernel8;
            public static BasisFunction Kernel9;
        }

        /// <summary>
        /// Signature of Basis1 to Basis9: a weight for the fractional position (u, v) inside a
        /// cell.
        /// </summary>
        internal delegate double BasisFunction(double u, double v);
    }

    /// <summary>
    /// Carries the pinned target pointer and the shared context into Parallel.For.
    /// </summary>
    private sealed class RowWriter
    {
        public unsafe int* Target;
        public ParallelRowContext Context;

        /// <summary>
        /// value is the row start passed to CreateSurface as idy. Each column start from 0 to
        /// InnerCount - 1 yields one pixel.
        /// </summary>
        internal unsafe void WriteRow(int value)
        {
            for (var idx = 0; idx < Context.InnerCount; idx++)
            {
                var colors = Context.Owner.CreateSurface(Context.SourcePixels, Context.Width, idx, value);
                var fgs = Context.Owner.ComputePixel(colors);
                // Writes at the floored centre from ComputePixel, with Context.Width as stride.
                // Channels 255, 16, 32 and 48 pack to 0xFF102030.
                Target[fgs.GetPaddingTop() * Context.Width + fgs.GetPaddingLeft()] =
                      fgs.GetOpacity() << 24 | fgs.GetShadowRed() << 16 | fgs.GetShadowGreen() << 8 | fgs.GetShadowBlue();
            }
        }
    }

    /// <summary>
    /// Binds one surface to four SurfaceSampler methods. Each evaluates cell (3,3) at the point
    /// itself or shifted by 1 toward smaller x, smaller y or both.
    /// </summary>
    private sealed class SurfaceSamplers
    {
        public InterpolationSurface Surface;

        internal double[] SampleAt(double dx, double dy)
        {
            var temp = this;
            return temp.Surface.EvaluateCell(3, 3, dx, dy);
        }

        internal double[] SampleLeft(double dx, double dy)
        {
            var temp = this;
            return temp.Surface.EvaluateCell(3, 3, dx - 1, dy);
        }

        internal double[] SampleCorner(double dx, double dy)
        {
            var temp = this;
            return temp.Surface.EvaluateCell(3, 3, dx - 1, dy - 1);
        }

        internal double[] SampleBelow(double dx, double dy)
        {
            var temp = this;
            return temp.Surface.EvaluateCell(3, 3, dx, dy - 1);
        }
    }

    /// <summary>
    /// Returns four clamped channel values for a point, as EvaluateCell does.
    /// </summary>
    public delegate double[] SurfaceSampler(double dx, double dy);
}

/// <summary>
/// Stores the font id as two 32-bit integers, Checksum then Index, 8 bytes in all. BinaryReader and
/// BinaryWriter use little-endian order.
/// </summary>
internal sealed class UniversalFontIdSerializer
{
    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfUniversalFontId ReadUniversalFontId(BinaryReader byteReader)
    {
        var result = new SelneNo.FileFormats.Emf.Emf.Objects.EmfUniversalFontId();
        // ReadInt32 throws EndOfStreamException when fewer than 4 bytes remain, so a truncated
        // record yields no result.
        result.Checksum = byteReader.ReadInt32();
        result.Index = byteReader.ReadInt32();
        return result;
    }

    public static void WriteUniversalFontId(BinaryWriter byteWriter, SelneNo.FileFormats.Emf.Emf.Objects.EmfUniversalFontId uFontId)
    {
        // The write order must match the read order, or a round trip swaps the two fields.
        byteWriter.Write(uFontId.Checksum);
        byteWriter.Write(uFontId.Index);
    }
}
