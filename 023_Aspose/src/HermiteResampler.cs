/*
 * Runs the pixels through a KernelResampler built with a LanczosFilter, then smooths the result
 * with an edge-aware pass over 64-bit pixels, each holding four 16-bit fields with the first in
 * the top bits. For each window position the pass reads a 7×7 lattice of every second pixel and
 * fits a HermiteSurface to it. It then interpolates four points near the window's centre cell and
 * blends them with ratios built from spatial distance, Sobel gradient and second-difference
 * weights, which sum to one per channel. The tuning constants are static fields set by static
 * constructors, so every instance and thread shares them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class HermiteResampler : ISequenceTransform
{
    /// <summary>
    /// Divisor of the squared distance between cell centres in SpatialWeights. Because it is
    /// static, the setter changes it for every instance.
    /// </summary>
    private static double spatisytaFennce;

    /// <summary>
    /// Divisor of the squared gradient magnitude in RangeWeights.
    /// </summary>
    private static double rangeVariance;

    /// <summary>
    /// Divisor of the squared second difference in EdgeWeights.
    /// </summary>
    private static double edgeVariance;

    static HermiteResampler()
    {
        SpatisytaFennce(1981.000000001d);
        RangeVariance(127.500000001d);
        EdgeVariance(46.000000001d);
    }

    /// <summary>
    /// Throws on null pixels, resamples, hands the resampler's output array to Smooth and returns
    /// that same array object.
    /// </summary>
    public long[] Transform(long[] pixels, int width, int height, int bitsPerPixel)
    {
        if (pixels == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405839905));

        KernelResampler helper = new KernelResampler(new LanczosFilter());
        long[] normalizedPixels = helper.Transform(pixels, width, height, bitsPerPixel);

        this.Smooth(normalizedPixels, height, bitsPerPixel);

        return normalizedPixels;
    }

    /// <summary>
    /// Sets up one RowRenderer that visits every window origin. The work is dispatched through
    /// ParallelRunner.
    /// </summary>
    private unsafe void Smooth(long[] pixels, int width, int height)
    {
        RowRenderer renderer = new RowRenderer();
        renderer.Owner = this;
        renderer.Stride = width;
        // A window spans 13 pixels, seven samples two apart, so the last origin is 12 short of the
        // edge. With Stride 100, ColumnCount is 88, origins run from 0 to 87, and the last window
        // ends at column 99.
        renderer.RowCount = height - 12;
        renderer.ColumnCount = renderer.Stride - 12;
        // The windows are read from this copy, taken before any sample is written, rather than
        // from the array being smoothed.
        renderer.Pixels = new long[pixels.Length];
        Array.Copy(pixels, renderer.Pixels, pixels.Length);

        ParallelRunner.d(pixels, null, new ParallelRunner.RowAction(renderer.RenderRows));
    }

    /// <summary>
    /// Reads every second pixel from (x0, y0), so it touches columns x0..x0+12 and rows y0..y0+12
    /// and needs x0+12 &lt; width. Each cell stores the pixel centre (column+0.5, row+0.5) and the
    /// pixel's four 16-bit fields, highest bits first. The array is indexed [column, row], so x
    /// grows along the first index as ValidateNodes requires.
    /// </summary>
    private HermiteSurface BuildSurface(long[] pixels, int width, int x0, int y0)
    {
        if (pixels == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405839902));

        Coordinates6[,] array = new Coordinates6[7, 7];
        for (int i = 0; i < 7; i++)
        {
            int num = y0 + i + i;
            for (int j = 0; j < 7; j++)
            {
                int num2 = x0 + j + j;
                long num3 = pixels[num * width + num2];
                Coordinates6[,] array2 = array;
                int num4 = j;
                int num5 = i;
                Coordinates6 cell = new Coordinates6();
                cell.FirstValue(num2 + 0.5d);
                cell.SecondValue(num + 0.5d);
                cell.ThirdValue((ushort)(num3 >> 48));
                cell.FourthValue((ushort)(num3 >> 32));
                cell.FifthValue((ushort)(num3 >> 16));
                cell.SixthValue((ushort)num3);
                array2[num4, num5] = cell;
            }
        }

        return new HermiteSurface(array);
    }

    /// <summary>
    /// Returns ten weights. Slot 0 is unused, then come the 3×3 cells around (3,3) in row order, so
    /// slot 5 is the centre; ComputeWeights relies on this numbering. Cell centres are two pixels
    /// apart, so edge neighbours sit at squared distance 4 and diagonal ones at 8, giving exp(-4/σ)
    /// and exp(-8/σ) with σ from SpatisytaFennce.
    /// </summary>
    private List<double> SpatialWeights(HermiteSurface grid)
    {
        if (grid == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405839895));

        List<double> list = new List<double> { 0.0 };

        grid.GetCellCenter(3, 3, out double num, out double num2);

        for (int i = 2; i < 5; i++)
        {
            for (int j = 2; j < 5; j++)
            {
                grid.GetCellCenter(j, i, out double num3, out double num4);
                list.Add(Math.Exp(-(((num3 - num) * (num3 - num)) + ((num4 - num2) * (num4 - num2))) / SpatisytaFennce()));
            }
        }

        // Zeroing the centre slot keeps the centre cell out of every ratio, whatever its other
        // weights are.
        list[5] = 0.0;
        return list;
    }

    /// <summary>
    /// Uses the same slot layout as SpatialWeights, with four per-channel values per slot. A cell's
    /// Sobel magnitude g becomes exp(-g²/RangeVariance), so flat areas get 1 and strong gradients
    /// approach 0. GradientMagnitude returns a new array, which is overwritten in place.
    /// </summary>
    private List<double[]> RangeWeights(HermiteSurface grid)
    {
        if (grid == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405839876));

        List<double[]> list = new List<double[]>();
        list.Add(new double[4]);

        for (int i = 2; i < 5; i++)
        {
            for (int j = 2; j < 5; j++)
            {
                double[] array = grid.GradientMagnitude(j, i);
                for (int k = 0; k < array.Length; k++)
                {
                    array[k] = Math.Exp((-array[k] * array[k]) / RangeVariance());
                }

                list.Add(array);
            }
        }

        list[5] = new double[4];
        return list;
    }

    /// <summary>
    /// Measures curvature through the centre along four directions from 2×2 block averages, which
    /// AverageCell has already multiplied by Scale. A flat area or a linear ramp gives a difference
    /// of 0 and so a weight of 1.
    /// </summary>
    private List<double[]> EdgeWeights(HermiteSurface grid)
    {
        if (grid == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405840125));

        double[] array = new double[4];
        double[] array2 = new double[4];
        double[] array3 = new double[4];
        double[] array4 = new double[4];
        double[] array5 = grid.AverageCell(3, 3);
        double[] array6 = grid.AverageCell(2, 2);
        double[] array7 = grid.AverageCell(4, 4);
        double[] array8 = grid.AverageCell(3, 2);
        double[] array9 = grid.AverageCell(3, 4);
        double[] array10 = grid.AverageCell(4, 2);
        double[] array11 = grid.AverageCell(2, 4);
        double[] array12 = grid.AverageCell(2, 3);
        double[] array13 = grid.AverageCell(4, 3);
        for (int i = 0; i < 4; i++)
        {
            // Twice the centre minus the sum of two opposite neighbours, along the two diagonals,
            // the vertical and the horizontal. The list below repeats each direction for both ends
            // so slot k and 10-k share a weight.
            array[i] = 2.0 * array5[i] - array6[i] - array7[i];
            array2[i] = 2.0 * array5[i] - array8[i] - array9[i];
            array3[i] = 2.0 * array5[i] - array10[i] - array11[i];
            array4[i] = 2.0 * array5[i] - array12[i] - array13[i];
            array[i] = Math.Exp((-array[i] * array[i]) / EdgeVariance());
            array2[i] = Math.Exp((-array2[i] * array2[i]) / EdgeVariance());
            array3[i] = Math.Exp((-array3[i] * array3[i]) / EdgeVariance());
            array4[i] = Math.Exp((-array4[i] * array4[i]) / EdgeVariance());
        }

        // Slots 0 and 5 hold zero placeholders. Each other slot uses the direction through its own
        // cell: slot 1 (cell 2,2) and slot 9 (cell 4,4) both take the diagonal through them.
        return new List<double[]> { new double[4], array, array2, array3, array4, new double[4], array4, array3, array2, array };
    }

    /// <summary>
    /// Multiplies the spatial, range and edge weights slot by slot and channel by channel, then
    /// writes four ratios into the caller's arrays, each of which needs at least four entries. p
    /// takes slots 6, 8, 9; r takes 4, 7, 8; t takes 1, 2, 4; and b takes 2, 3, 6. Each corner slot
    /// appears in one ratio and each edge slot in two, matching the doubled edges in the divisor,
    /// so p+r+t+b is 1 per channel.
    /// </summary>
    private void ComputeWeights(HermiteSurface grid, double[] p, double[] r, double[] t, double[] b)
    {
        if (grid == null)
            throw new ArgumentNullException(ResourceStrings.GetString(-1405840106));

        List<double> list = this.SpatialWeights(grid);
        List<double[]> list2 = RangeWeights(grid);
        List<double[]> list3 = this.EdgeWeights(grid);
        List<double[]> list4 = new List<double[]>();

        // All ten slots are multiplied, so slots 0 and 5 come out zero and feed no ratio.
        for (int i = 0; i < list.Count; i++)
        {
            double num = list[i];
            double[] array = list2[i];
            double[] array2 = list3[i];

            double[] array3 = new double[4];
            for (int j = 0; j < 4; j++)
            {
                array3[j] = num * array[j] * array2[j];
            }

            list4.Add(array3);
        }

        for (int k = 0; k < 4; k++)
        {
            // Example for a flat neighbourhood: the range and edge weights are 1, so with edge
            // spatial weight e and corner weight c, num2 = 4c + 8e and p = (2e + c)/(4c + 8e) =
            // 0.25, and the same holds for r, t and b.
            double num2 = list4[1][k] + list4[3][k] + list4[7][k] + list4[9][k] +
                          (2.0 * (list4[2][k] + list4[4][k] + list4[6][k] + list4[8][k]));
            // If every weight is zero, the four ratios are taken as equal.
            if (num2 == 0.0)
            {
                p[k] = r[k] = t[k] = b[k] = 0.25;
                continue;
            }

            p[k] = (list4[6][k] + list4[8][k] + list4[9][k]) / num2;
            r[k] = (list4[4][k] + list4[7][k] + list4[8][k]) / num2;
            t[k] = (list4[1][k] + list4[2][k] + list4[4][k]) / num2;
            b[k] = (list4[2][k] + list4[3][k] + list4[6][k]) / num2;
        }
    }

    /// <summary>
    /// Interpolates the surface at the centre of cell (3,3) and at x−1, at x−1 and y−1, and at y−1.
    /// It blends these with p, r, t and b in that order.
    /// </summary>
    private PackedPixel SamplePixel(HermiteSurface grid)
    {
        NeighborhoodSampler sampler = new NeighborhoodSampler();
        sampler.Surface = grid;

        double[] array = new double[4];
        double[] array2 = new double[4];
        double[] array3 = new double[4];
        double[] array4 = new double[4];
        this.ComputeWeights(sampler.Surface, array, array2, array3, array4);

        // For window origin (x0, y0) the centre is (x0+5.5, y0+5.5): node (3,3) sits at x0+4.5,
        // plus half of the two-pixel step. That is offset 0.5 in surface units, so the shifted
        // samples fall at offset 0, on the node itself.
        sampler.Surface.GetCellCenter(3, 3, out double num, out double num2);

        WeightFunction center = new WeightFunction(sampler.SampleCenter);
        WeightFunction minusX = new WeightFunction(sampler.SampleAtMinusX);
        WeightFunction minusXY = new WeightFunction(sampler.SampleAtMinusXY);
        WeightFunction minusY = new WeightFunction(sampler.SampleAtMinusY);
        double[] array5 = center(num, num2);
        double[] array6 = minusX(num, num2);
        double[] array7 = minusXY(num, num2);
        double[] array8 = minusY(num, num2);

        PackedPixel pixel = new PackedPixel();
        // The floored centre, x0+5 and y0+5, goes to the pixel ahead of the four channel values.
        pixel.d((int)Math.Floor(num));
        pixel.v((int)Math.Floor(num2));
        // Each channel's weighted sum is floored and clamped to 0..65535. For a flat area of value
        // v, all samples equal v and the ratios are 0.25, so the sum is v.
        pixel.d((ushort)Math.Max(Math.Min((int)Math.Floor((array[0] * array5[0]) + (array2[0] * array6[0]) +
                                                          (array3[0] * array7[0]) + (array4[0] * array8[0])),
            ushort.MaxValue), 0));
        pixel.v((ushort)Math.Max(Math.Min((int)Math.Floor((array[1] * array5[1]) + (array2[1] * array6[1]) +
                                                          (array3[1] * array7[1]) + (array4[1] * array8[1])),
            ushort.MaxValue), 0));
        pixel.c((ushort)Math.Max(Math.Min((int)Math.Floor((array[2] * array5[2]) + (array2[2] * array6[2]) +
                                                          (array3[2] * array7[2]) + (array4[2] * array8[2])),
            ushort.MaxValue), 0));
        pixel.t((ushort)Math.Max(Math.Min((int)Math.Floor((array[3] * array5[3]) + (array2[3] * array6[3]) +
                                                          (array3[3] * array7[3]) + (array4[3] * array8[3])),
            ushort.MaxValue), 0));

        return pixel;
    }

    /// <summary>
    /// Each constant has two overloads: the parameterless one reads the shared value, and the
    /// one-argument one replaces it for all instances.
    /// </summary>
    public static double SpatisytaFennce()
    {
        return spatisytaFennce;
    }

    public static void SpatisytaFennce(double value)
    {
        spatisytaFennce = value;
    }

    public static double RangeVariance()
    {
        return rangeVariance;
    }

    public static void RangeVariance(double value)
    {
        rangeVariance = value;
    }

    public static double EdgeVariance()
    {
        return edgeVariance;
    }

    public static void EdgeVariance(double value)
    {
        edgeVariance = value;
    }

    /// <summary>
    /// Takes a point in pixel coordinates and returns four channel values; NeighborhoodSampler's
    /// methods have this shape.
    /// </summary>
    public delegate double[] WeightFunction(double x, double y);

    /// <summary>
    /// Stores nodes, each with a position and four channel values, in an array one larger in each
    /// dimension and shifted by (1,1), leaving row 0 and column 0 null. Valid node indices
    /// therefore start at 1. InterpolateAt blends a 3×3 node patch through nine basis functions,
    /// and AverageCell and GradientMagnitude give 2×2 averages and Sobel gradients for the
    /// weighting code.
    /// </summary>
    [DefaultMember("Item")]
    private sealed class HermiteSurface
    {
        /// <summary>
        /// The step is taken from the first two nodes along each axis only, and every cell is
        /// treated as this size. BuildSurface spaces nodes two pixels apart, which gives 2.
        /// </summary>
        private readonly double gridXShift;

        private readonly double gridYShift;

        /// <summary>
        /// Holds the basis function for offset (k, l) of the patch, which InterpolateAt applies to
        /// node [i+k, j+l].
        /// </summary>
        private readonly BasisFunction[,] delegateArray;

        private Coordinates6[,] node;

        /// <summary>
        /// Sobel kernels, read as [l, k] in GradientMagnitude: ox changes along the first index and
        /// oy along the second.
        /// </summary>
        private double[,] ox;

        private double[,] oy;

        /// <summary>
        /// Shared constants for the basis functions and AverageCell, set in the static constructor
        /// below.
        /// </summary>
        private static double epsilon;

        private static double stiffness;

        private static double mix;

        private static double scale;

        static HermiteSurface()
        {
            Epsilon(1e-09);
            Stiffness(24688.140000001);
            Mix(2.958360001);
            Scale(0.03);
        }

        public HermiteSurface(Coordinates6[,] node)
        {
            delegateArray = new BasisFunction[3, 3];
            delegateArray[0, 0] = new BasisFunction(CornerValue);
            delegateArray[0, 1] = new BasisFunction(CornerSlopeX);
            delegateArray[0, 2] = new BasisFunction(CornerSlopeY);
            delegateArray[1, 0] = new BasisFunction(CornerScale);
            delegateArray[1, 1] = new BasisFunction(EdgeValue);
            delegateArray[1, 2] = new BasisFunction(EdgeSlopeX);
            delegateArray[2, 0] = new BasisFunction(EdgeCross);
            delegateArray[2, 1] = new BasisFunction(EdgeSlopeY);
            delegateArray[2, 2] = new BasisFunction(Cross);
            ox = new[,] { { -1.0, -2.0, -1.0 }, { 0.0, 0.0, 0.0 }, { 1.0, 2.0, 1.0 } };
            oy = new[,] { { -1.0, 0.0, 1.0 }, { -2.0, 0.0, 2.0 }, { -1.0, 0.0, 1.0 } };
            if (node == null)
                throw new ArgumentNullException(ResourceStrings.GetString(-1405839928));

            ValidateNodes(node);

            gridXShift = node[1, 0].FirstValue() - node[0, 0].FirstValue();
            gridYShift = node[0, 1].SecondValue() - node[0, 0].SecondValue();

            int length = node.GetLength(0);
            int length2 = node.GetLength(1);
            // A 7×7 input gives an 8×8 array whose indices 1..7 hold the copied nodes.
            this.node = new Coordinates6[length + 1, length2 + 1];

            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < length2; j++)
                {
                    Coordinates6 cell = node[i, j];
                    this.node[i + 1, j + 1] = new Coordinates6();
                    this.node[i + 1, j + 1].FirstValue(cell.FirstValue());
                    this.node[i + 1, j + 1].SecondValue(cell.SecondValue());
                    this.node[i + 1, j + 1].ThirdValue(cell.ThirdValue());
                    this.node[i + 1, j + 1].FourthValue(cell.FourthValue());
                    this.node[i + 1, j + 1].FifthValue(cell.FifthValue());
                    this.node[i + 1, j + 1].SixthValue(cell.SixthValue());
                }
            }
        }

        /// <summary>
        /// Evaluates the surface at (x, y) from the 3×3 patch starting at node [i, j]. i and j must
        /// be at least 1 and leave room for two more nodes; with 8×8 storage, 3 is accepted because
        /// 3+3 ≤ 8. The point becomes offsets in grid steps from node [i, j], and only offsets over
        /// one step are rejected.
        /// </summary>
        public double[] InterpolateAt(int i, int j, double x, double y)
        {
            if (i < 1 || j < 1 || i + 3 > node.GetLength(0) || j + 3 > node.GetLength(1))
                throw new InvalidSampleIndexException(string.Format(ResourceStrings.GetString(-1405840158), i, j));

            if (x - node[i, j].FirstValue() > gridXShift || y - node[i, j].SecondValue() > gridYShift)
                throw new DecodeException5(ResourceStrings.GetString(-1405840366));

            double[] array = new double[4];
            double num = (x - node[i, j].FirstValue()) / gridXShift;
            double num2 = (y - node[i, j].SecondValue()) / gridYShift;

            // At offset (0,0) CornerValue gives Mix + (1 − Mix) = 1 and the other eight functions
            // give 0, so the result is exactly node [i, j]'s values.
            for (int k = 0; k < 3; k++)
            {
                for (int l = 0; l < 3; l++)
                {
                    Coordinates6 cell = node[i + k, j + l];
                    double num3 = delegateArray[k, l].Invoke(num, num2);
                    array[0] += num3 * cell.ThirdValue();
                    array[1] += num3 * cell.FourthValue();
                    array[2] += num3 * cell.FifthValue();
                    array[3] += num3 * cell.SixthValue();
                }
            }

            for (int m = 0; m < 4; m++)
            {
                // Clamps each channel to 0..65535, the range a 16-bit field holds.
                array[m] = Math.Max(Math.Min(array[m], 65535.0), 0.0);
            }

            return array;
        }

        /// <summary>
        /// Mean of nodes [i..i+1, j..j+1] per channel, times Scale; four values of 1000 with Scale
        /// 0.03 give 30. Both indices must be at least 1 to stay off the null padding.
        /// </summary>
        public double[] AverageCell(int i, int j)
        {
            return new[]
            {
                (((node[i, j].ThirdValue() + node[i + 1, j].ThirdValue() + node[i, j + 1].ThirdValue() + node[i + 1, j + 1].ThirdValue()) / 4.0) *
                 Scale()),
                (((node[i, j].FourthValue() + node[i + 1, j].FourthValue() + node[i, j + 1].FourthValue() + node[i + 1, j + 1].FourthValue()) / 4.0) *
                 Scale()),
                (((node[i, j].FifthValue() + node[i + 1, j].FifthValue() + node[i, j + 1].FifthValue() + node[i + 1, j + 1].FifthValue()) / 4.0) *
                 Scale()),
                (((node[i, j].SixthValue() + node[i + 1, j].SixthValue() + node[i, j + 1].SixthValue() + node[i + 1, j + 1].SixthValue()) / 4.0) *
                 Scale())
            };
        }

        /// <summary>
        /// Returns the position of node [i, j] plus half a grid step; a node x of 4.5 with step 2
        /// gives 5.5.
        /// </summary>
        public void GetCellCenter(int i, int j, out double x, out double y)
        {
            x = node[i, j].FirstValue() + (gridXShift / 2.0);
            y = node[i, j].SecondValue() + (gridYShift / 2.0);
        }

        /// <summary>
        /// Applies the Sobel kernels to the 3×3 block of AverageCell values around (i, j) and
        /// returns sqrt(gx² + gy²) per channel. If the block would reach the padding or run past
        /// the array, it returns a new zero array instead, which RangeWeights maps to weight 1.
        /// </summary>
        public double[] GradientMagnitude(int i, int j)
        {
            if (i < 2 || j < 2 || i >= SampleRowCount() || j >= SampleColumnCount())
            {
                return new double[4];
            }

            double[] array = new double[4];
            double[] array2 = new double[4];

            for (int k = 0; k < ox.GetLength(0); k++)
            {
                for (int l = 0; l < ox.GetLength(0); l++)
                {
                    double[] array3 = AverageCell(l + i - 1, k + j - 1);
                    double[] array4 = AverageCell(l + i - 1, k + j - 1);

                    double num = ox[l, k];
                    double num2 = oy[l, k];

                    for (int m = 0; m < 4; m++)
                    {
                        array[m] += array3[m] * num;
                        array2[m] += array4[m] * num2;
                    }
                }
            }

            double[] array5 = new double[4];
            for (int n = 0; n < 4; n++)
            {
                array5[n] = Math.Sqrt((array[n] * array[n]) + (array2[n] * array2[n]));
            }

            return array5;
        }

        /// <summary>
        /// Each basis function mixes two terms by Mix and 1 − Mix. The first term divides by (1 −
        /// xShift)·Epsilon + xShift and the second by (1 − yShift)·Stiffness + yShift. On offsets
        /// 0..1 these divisors stay above zero while Epsilon and Stiffness are positive.
        /// </summary>
        private static double CornerValue(double xShift, double yShift)
        {
            return (1.0 - xShift) * (1.0 - xShift) * (xShift + Epsilon()) * (1.0 - yShift) * (1.0 - yShift) *
                   (1.0 + yShift) * Mix() / ((1.0 - xShift) * Epsilon() + xShift) +
                   (1.0 + xShift) * (1.0 - xShift) * (1.0 - xShift) * (1.0 - yShift) * (1.0 - yShift) *
                   (yShift + Stiffness()) * (1.0 - Mix()) / ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double CornerSlopeX(double xShift, double yShift)
        {
            return (1.0 - xShift) * (1.0 - xShift) * (xShift + Epsilon()) * yShift *
                   (1.0 + (2.0 * yShift) - (2.0 * yShift * yShift)) * Mix() /
                   ((1.0 - xShift) * Epsilon() + xShift) +
                   (1.0 - xShift) * (1.0 - xShift) * (1.0 + xShift) * yShift *
                   (3.0 * yShift - (2.0 * yShift * yShift) + ((1.0 - yShift) * Stiffness())) * (1.0 - Mix()) /
                   ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double CornerSlopeY(double xShift, double yShift)
        {
            return -((1.0 - xShift) * (1.0 - xShift) * (xShift + Epsilon()) * yShift * yShift * (1.0 - yShift) *
                     Mix()) / ((1.0 - xShift) * Epsilon() + xShift) -
                   ((1.0 - xShift) * (1.0 - xShift) * (1.0 + xShift) * yShift * yShift * (1.0 - yShift) *
                    (1.0 - Mix())) / ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double CornerScale(double xShift, double yShift)
        {
            return xShift * (3.0 * xShift - (2.0 * xShift * xShift) + ((1.0 - xShift) * Epsilon())) *
                   (1.0 - yShift) * (1.0 - yShift) * (1.0 + yShift) * Mix() /
                   ((1.0 - xShift) * Epsilon() + xShift) +
                   (xShift * (1.0 + (2.0 * xShift) - (2.0 * xShift * xShift)) * (1.0 - yShift) * (1.0 - yShift) *
                    (yShift + Stiffness()) * (1.0 - Mix())) / ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double EdgeValue(double xShift, double yShift)
        {
            return xShift * (3.0 * xShift - (2.0 * xShift * xShift) + ((1.0 - xShift) * Epsilon())) * yShift *
                   (1.0 + (2.0 * yShift) - (2.0 * yShift * yShift)) * Mix() /
                   ((1.0 - xShift) * Epsilon() + xShift) +
                   (xShift * (1.0 + (2.0 * xShift) - (2.0 * xShift * xShift)) * yShift *
                    (3.0 * yShift - (2.0 * yShift * yShift) + ((1.0 - yShift) * Stiffness())) * (1.0 - Mix())) /
                   ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double EdgeSlopeX(double xShift, double yShift)
        {
            return -(xShift * (3.0 * xShift - (2.0 * xShift * xShift) + ((1.0 - xShift) * Epsilon())) * yShift *
                     yShift * (1.0 - yShift) * Mix()) / ((1.0 - xShift) * Epsilon() + xShift) -
                   (xShift * (1.0 + (2.0 * xShift) - (2.0 * xShift * xShift)) * yShift * yShift * (1.0 - yShift) *
                    (1.0 - Mix())) / ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double EdgeCross(double xShift, double yShift)
        {
            return -(xShift * xShift * (1.0 - xShift) * (1.0 - yShift) * (1.0 - yShift) * (1.0 + yShift) *
                     Mix()) / ((1.0 - xShift) * Epsilon() + xShift) -
                   (xShift * xShift * (1.0 - xShift) * (1.0 - yShift) * (1.0 - yShift) * (yShift + Stiffness()) *
                    (1.0 - Mix())) / ((1.0 - yShift) * Stiffness() + yShift);
        }

        private static double EdgeSlopeY(double xShift, double yShift)
        {
            return -(xShift * xShift * (1.0 - xShift) * yShift * (1.0 + (2.0 * yShift) - (2.0 * yShift * yShift)) *
                     Mix()) / ((1.0 - xShift) * Epsilon() + xShift) -
                   (xShift * xShift * (1.0 - xShift) * yShift *
                    (3.0 * yShift - (2.0 * yShift * yShift) + ((1.0 - yShift) * Stiffness())) * (1.0 - Mix())) /
                   ((1.0 - yShift) * Stiffness() + yShift);
        }

        /// <summary>
        /// Has factors x²(1−x) and y²(1−y), so it vanishes on every cell border and only shapes the
        /// interior.
        /// </summary>
        private static double Cross(double xShift, double yShift)
        {
            return (xShift * xShift * (1.0 - xShift) * yShift * yShift * (1.0 - yShift) * Mix()) /
                       ((1.0 - xShift) * Epsilon() + xShift) +
                   (xShift * xShift * (1.0 - xShift) * yShift * yShift * (1.0 - yShift) * (1.0 - Mix())) /
                   ((1.0 - yShift) * Stiffness() + yShift);
        }

        /// <summary>
        /// Needs at least 3 nodes in each dimension; otherwise the message is formatted with 3. For
        /// each node outside the last row and column, x must grow along the first index with y
        /// equal within 1e-8, y must grow along the second index with x equal, and both must grow
        /// diagonally.
        /// </summary>
        private void ValidateNodes(Coordinates6[,] node)
        {
            int length = node.GetLength(0);
            int length2 = node.GetLength(1);

            if (length >= 3 && length2 >= 3)
            {
                for (int i = 0; i < length - 1; i++)
                {
                    for (int j = 0; j < length2 - 1; j++)
                    {
                        if (!(node[i, j].FirstValue() < node[i + 1, j].FirstValue()) ||
                            !(Math.Abs(node[i, j].SecondValue() - node[i + 1, j].SecondValue()) <= 1e-08) ||
                            !(Math.Abs(node[i, j].FirstValue() - node[i, j + 1].FirstValue()) <= 1e-08) ||
                            !(node[i, j].SecondValue() < node[i, j + 1].SecondValue()) ||
                            !(node[i, j].FirstValue() < node[i + 1, j + 1].FirstValue()) ||
                            !(node[i, j].SecondValue() < node[i + 1, j + 1].SecondValue()))
                        {
                            throw new DecodeException5(ResourceStrings.GetString(-1405840277));
                        }
                    }
                }

                return;
            }

            throw new DecodeException5(string.Format(ResourceStrings.GetString(-1405840344), 3));
        }

        public static double Epsilon()
        {
            return epsilon;
        }

        public static void Epsilon(double value)
        {
            epsilon = value;
        }

        public static double Stiffness()
        {
            return stiffness;
        }

        public static void Stiffness(double value)
        {
            stiffness = value;
        }

        public static double Mix()
        {
            return mix;
        }

        public static void Mix(double value)
        {
            mix = value;
        }

        /// <summary>
        /// Counts the padding too, so a 7×7 input gives 6; GradientMagnitude accepts indices below
        /// this.
        /// </summary>
        public int SampleRowCount()
        {
            return node.GetLength(0) - 2;
        }

        public int SampleColumnCount()
        {
            return node.GetLength(1) - 2;
        }

        public static double Scale()
        {
            return scale;
        }

        public static void Scale(double value)
        {
            scale = value;
        }

        private delegate double BasisFunction(double xShift, double yShift);
    }

    /// <summary>
    /// Carries what one smoothing pass needs: the owning resampler for its private methods, a
    /// snapshot of the pixels, the row stride and the number of window origins in each direction.
    /// </summary>
    private sealed class RowRenderer
    {
        public HermiteResampler Owner;

        public long[] Pixels;

        public int Stride;

        public int ColumnCount;

        public int RowCount;

        /// <summary>
        /// For every window origin, builds a surface from the snapshot and writes one blended pixel
        /// through the pointer. It packs the four 16-bit values at shifts 48, 32, 16 and 0, the
        /// layout BuildSurface unpacks.
        /// </summary>
        internal unsafe void RenderRows(long* pixels, long* pixelsForSmooth)
        {
            for (int i = 0; i < RowCount; i++)
            {
                for (int j = 0; j < ColumnCount; j++)
                {
                    HermiteSurface grid = Owner.BuildSurface(this.Pixels, Stride, j, i);
                    PackedPixel pixel = Owner.SamplePixel(grid);
                    pixels[(pixel.v() * Stride) + pixel.d()] =
                        (long)pixel.mhs() << 48 | (long)pixel.mht() << 32 | (long)pixel.c() << 16 | pixel.t();
                }
            }
        }
    }

    /// <summary>
    /// Binds a surface to the WeightFunction shape. Each method interpolates patch (3,3) at the
    /// given point or one pixel lower in x, y or both.
    /// </summary>
    private sealed class NeighborhoodSampler
    {
        public HermiteSurface Surface;

        internal double[] SampleCenter(double ps, double ps2)
        {
            return Surface.InterpolateAt(3, 3, ps, ps2);
        }

        internal double[] SampleAtMinusX(double ps, double ps2)
        {
            return Surface.InterpolateAt(3, 3, ps - 1.0, ps2);
        }

        internal double[] SampleAtMinusXY(double ps, double ps2)
        {
            return Surface.InterpolateAt(3, 3, ps - 1.0, ps2 - 1.0);
        }

        internal double[] SampleAtMinusY(double ps, double ps2)
        {
            return Surface.InterpolateAt(3, 3, ps, ps2 - 1.0);
        }
    }
}
