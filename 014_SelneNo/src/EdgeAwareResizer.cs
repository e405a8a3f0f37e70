/// <summary>
/// Resamples a block of packed 64-bit pixels through a KernelResampler over a LanczosKernel, then
/// runs a weighted smoothing pass over the result in place. Each pixel holds four 16-bit channels,
/// from bits 48–63 down to bits 0–15. The pass reads from a copy of the resized block and slides a
/// 13×13 window over it. For each window it builds a BicubicPatch of 7×7 sample points, weighs the
/// patch's central 3×3 cells by distance, gradient and second difference, and blends four
/// interpolations around the center cell into one pixel written into the block. The three sigma
/// fields are static, so setting one affects every instance's later transforms.
/// </summary>
internal sealed class EdgeAwareResizer : IInt64Transformer
{
    /// <summary>
    /// Divides the squared distance between cell centers in ComputeSpatialWeights; a larger value
    /// flattens those weights toward 1.
    /// </summary>
    private static double spatialSigma;
    /// <summary>
    /// Divides the squared gradient magnitude in ComputeRangeWeights.
    /// </summary>
    private static double rangeSigma;
    /// <summary>
    /// Divides the squared second difference in ComputeIntensityWeights.
    /// </summary>
    private static double intensitySigma;

    /// <summary>
    /// Runs once before the type is first used, so the defaults are set before any transform reads
    /// them.
    /// </summary>
    static EdgeAwareResizer()
    {
        SetSpatialSigma(1981.000000001);
        SetRangeSigma(127.500000001);
        SetIntensitySigma(46.000000001);
    }

    public EdgeAwareResizer()
    {
    }

    public static double GetSpatialSigma()
    {
        return spatialSigma;
    }

    public static void SetSpatialSigma(double value)
    {
        spatialSigma = value;
    }

    public static double GetRangeSigma()
    {
        return rangeSigma;
    }

    public static void SetRangeSigma(double value)
    {
        rangeSigma = value;
    }

    public static double GetIntensitySigma()
    {
        return intensitySigma;
    }

    public static void SetIntensitySigma(double value)
    {
        intensitySigma = value;
    }

    /// <summary>
    /// Resizes pixels to targetWidth × targetHeight, then filters that new array in place, so the
    /// returned array is the resampler's output after ApplyFilter has changed it. A null pixels
    /// array throws before any work is done.
    /// </summary>
    public long[] TransformInt64Block(long[] pixels, int sourceWidth, int targetWidth, int targetHeight)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522534230));
        }

        KernelResampler resampler = new KernelResampler(new LanczosKernel());
        long[] resized = resampler.TransformInt64Block(pixels, sourceWidth, targetWidth, targetHeight);
        ApplyFilter(resized, targetWidth, targetHeight);

        return resized;
    }

    /// <summary>
    /// Rows and Columns count the 13×13 windows that fit, height − 12 and width − 12; a 20×16 block
    /// gives 8 × 4 = 32 windows. With a width or height of 12 or less, the count is zero or
    /// negative and nothing changes. Source is a snapshot, so every window reads pre-filter values
    /// while results go into pixels.
    /// </summary>
    private unsafe void ApplyFilter(long[] pixels, int width, int height)
    {
        EdgeAwareResizer.PassState state = new EdgeAwareResizer.PassState();
        state.Owner = this;
        state.Stride = width;
        state.Rows = height - 12;
        state.Columns = state.Stride - 12;
        state.Source = new long[pixels.Length];
        System.Array.Copy(pixels, state.Source, pixels.Length);
        // WriteResult writes through the first pointer it receives; the null second argument fills
        // the parameter that WriteResult never reads.
        NativeMemory.InvokePinned(pixels, null, new NativeMemory.LongPairAction(state.WriteResult));
    }

    /// <summary>
    /// Each point stores its pixel's center as M11/M12, for example column 0 gives x 0.5, and its
    /// four channels as M21, M22, Dx and Dy. Centers two pixels apart give the patch a cell width
    /// and height of 2.
    /// </summary>
    private EdgeAwareResizer.BicubicPatch CreatePatch(long[] pixels, int stride, int column, int row)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522534235));
        }

        // The patch samples every second pixel in a 7x7 grid, so it reads a 13x13 source window
        // starting at (column, row); ApplyFilter starts its last window 13 pixels before each edge
        // for this reason.
        AffineTransform[,] points = new AffineTransform[7, 7];
        for (int i = 0; i < 7; i++)
        {
            int rowIndex = row + i + i;
            for (int j = 0; j < 7; j++)
            {
                int columnIndex = column + j + j;
                long value = pixels[rowIndex * stride + columnIndex];
                AffineTransform point = new AffineTransform();
                point.M11(columnIndex + 0.5);
                point.M12(rowIndex + 0.5);
                // Shifting and then casting to ushort keeps one 16-bit channel each. Bits 48–63 go
                // to M21, 32–47 to M22, 16–31 to Dx and 0–15 to Dy, and WriteResult packs them
                // back in the same order.
                point.M21((ushort)(value >> 48));
                point.M22((ushort)(value >> 32));
                point.Dx((ushort)(value >> 16));
                point.Dy((ushort)value);
                // Indexed [column, row], the order BicubicPatch and ValidateGrid expect.
                points[j, i] = point;
            }
        }

        return new EdgeAwareResizer.BicubicPatch(points);
    }

    /// <summary>
    /// Returns ten entries in the layout shared by the three weight methods. Index 0 is a zero
    /// placeholder, and indexes 1–9 are the central cells (2..4, 2..4) taken row by row, so 1 is
    /// top-left, 5 the center and 9 bottom-right. Each weight is exp(−d²/spatialSigma), where d is
    /// the distance from the center of cell (3,3). With centers 2 apart, edge neighbors have d² = 4
    /// and corners d² = 8, which gives about 0.998 and 0.996 with the default sigma.
    /// </summary>
    private System.Collections.Generic.List<double> ComputeSpatialWeights(EdgeAwareResizer.BicubicPatch patch)
    {
        if (patch == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522534220));
        }

        // The leading 0 makes each list index equal the cell number that ComputeCornerWeights
        // reads.
        System.Collections.Generic.List<double> weights = new System.Collections.Generic.List<double>() {0d};
        patch.GetCellCenter(3, 3, out double centerX, out double centerY);
        for (int row = 2; row < 5; row++)
        {
            for (int column = 2; column < 5; column++)
            {
                patch.GetCellCenter(column, row, out double x, out double y);
                weights.Add(System.Math.Exp(-((x - centerX) * (x - centerX) + (y - centerY) * (y - centerY)) / GetSpatialSigma()));
            }
        }

        // Index 5 is the center cell itself; it is zeroed here as in the other two lists, and
        // ComputeCornerWeights reads neither index 0 nor index 5.
        weights[5] = 0d;
        return weights;
    }

    /// <summary>
    /// Same ten-entry layout, but each entry holds four per-channel weights exp(−g²/rangeSigma),
    /// where g is the cell's gradient magnitude. A flat neighborhood has g = 0 and weight 1, and a
    /// steep one pushes the weight toward 0.
    /// </summary>
    private System.Collections.Generic.List<double[]> ComputeRangeWeights(EdgeAwareResizer.BicubicPatch patch)
    {
        if (patch == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522534193));
        }

        System.Collections.Generic.List<double[]> weights = new System.Collections.Generic.List<double[]>();
        weights.Add(new double[4]);
        for (int row = 2; row < 5; row++)
        {
            for (int column = 2; column < 5; column++)
            {
                double[] gradient = patch.ComputeGradient(column, row);
                for (int channel = 0; channel < gradient.Length; channel++)
                {
                    // Overwrites the gradient array in place; ComputeGradient allocates a new
                    // array on every call, so no other code sees the change.
                    gradient[channel] = System.Math.Exp(-(gradient[channel] * gradient[channel]) / GetRangeSigma());
                }

                weights.Add(gradient);
            }
        }

        weights[5] = new double[4];
        return weights;
    }

    /// <summary>
    /// For each channel, takes the second difference 2·center − a − b along the four lines through
    /// cell (3,3), using AverageCell values, and maps it to exp(−d²/intensitySigma). Example: a
    /// center of 10 with both neighbors at 10 gives d = 0 and weight 1. Neighbors of 7 and 7 give d
    /// = 6 and weight exp(−36/46) ≈ 0.46.
    /// </summary>
    private System.Collections.Generic.List<double[]> ComputeIntensityWeights(EdgeAwareResizer.BicubicPatch patch)
    {
        if (patch == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522534202));
        }

        double[] diagonal = new double[4];
        double[] vertical = new double[4];
        double[] antiDiagonal = new double[4];
        double[] horizontal = new double[4];
        double[] center = patch.AverageCell(3, 3);
        double[] topLeft = patch.AverageCell(2, 2);
        double[] bottomRight = patch.AverageCell(4, 4);
        double[] top = patch.AverageCell(3, 2);
        double[] bottom = patch.AverageCell(3, 4);
        double[] topRight = patch.AverageCell(4, 2);
        double[] bottomLeft = patch.AverageCell(2, 4);
        double[] left = patch.AverageCell(2, 3);
        double[] right = patch.AverageCell(4, 3);
        for (int channel = 0; channel < 4; channel++)
        {
            diagonal[channel] = 2d * center[channel] - topLeft[channel] - bottomRight[channel];
            vertical[channel] = 2d * center[channel] - top[channel] - bottom[channel];
            antiDiagonal[channel] = 2d * center[channel] - topRight[channel] - bottomLeft[channel];
            horizontal[channel] = 2d * center[channel] - left[channel] - right[channel];
            diagonal[channel] = System.Math.Exp(-diagonal[channel] * diagonal[channel] / GetIntensitySigma());
            vertical[channel] = System.Math.Exp(-vertical[channel] * vertical[channel] / GetIntensitySigma());
            antiDiagonal[channel] = System.Math.Exp(-antiDiagonal[channel] * antiDiagonal[channel] / GetIntensitySigma());
            horizontal[channel] = System.Math.Exp(-horizontal[channel] * horizontal[channel] / GetIntensitySigma());
        }

        // Both cells on a line get that line's weight at their cell numbers: 1 and 9 diagonal, 2
        // and 8 vertical, 3 and 7 antiDiagonal, 4 and 6 horizontal, with zero arrays at 0 and 5.
        return new System.Collections.Generic.List<double[]>() {new double[4], diagonal, vertical, antiDiagonal, horizontal, new double[4], horizontal, antiDiagonal, vertical, diagonal};
    }

    /// <summary>
    /// Multiplies the three weights per cell and channel, then fills the four caller-supplied
    /// arrays, each needing at least four elements, with normalized shares. Each share sums the
    /// three cells next to one corner of the center. With every combined weight equal to w, the
    /// total is 4w + 8w = 12w and each share is 3w / 12w = 0.25.
    /// </summary>
    private void ComputeCornerWeights(EdgeAwareResizer.BicubicPatch patch, double[] bottomRightWeights, double[] topRightWeights, double[] topLeftWeights, double[] bottomLeftWeights)
    {
        if (patch == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522534191));
        }

        System.Collections.Generic.List<double> spatial = ComputeSpatialWeights(patch);
        System.Collections.Generic.List<double[]> range = ComputeRangeWeights(patch);
        System.Collections.Generic.List<double[]> intensity = ComputeIntensityWeights(patch);
        System.Collections.Generic.List<double[]> combined = new System.Collections.Generic.List<double[]>();
        // spatial.Count is 10, and the range and intensity lists have the same ten entries, so
        // indexes 0–9 line up across all three.
        for (int index = 0; index < spatial.Count; index++)
        {
            double spatialWeight = spatial[index];
            double[] rangeWeight = range[index];
            double[] intensityWeight = intensity[index];
            double[] weight = new double[4];
            for (int channel = 0; channel < 4; channel++)
            {
                weight[channel] = spatialWeight * rangeWeight[channel] * intensityWeight[channel];
            }

            combined.Add(weight);
        }

        for (int channel = 0; channel < 4; channel++)
        {
            // Corners count once and edge cells twice because each edge cell feeds two of the four
            // corner weights; the four results then sum to 1 per channel. A total of zero gives
            // each weight 0.25.
            double total = combined[1][channel] + combined[3][channel] + combined[7][channel] + combined[9][channel] + 2d * (combined[2][channel] + combined[4][channel] + combined[6][channel] + combined[8][channel]);
            if (total == 0d)
            {
                bottomRightWeights[channel] = topRightWeights[channel] = topLeftWeights[channel] = bottomLeftWeights[channel] = 0.25;
                continue;
            }
            // bottomRight takes cells 6, 8 and 9, topRight takes 2, 3 and 6, topLeft takes 1, 2
            // and 4, and bottomLeft takes 4, 7 and 8. Each share is one corner cell plus its two
            // edge neighbors.
            bottomRightWeights[channel] = (combined[6][channel] + combined[8][channel] + combined[9][channel]) / total;
            topRightWeights[channel] = (combined[2][channel] + combined[3][channel] + combined[6][channel]) / total;
            topLeftWeights[channel] = (combined[1][channel] + combined[2][channel] + combined[4][channel]) / total;
            bottomLeftWeights[channel] = (combined[4][channel] + combined[7][channel] + combined[8][channel]) / total;
        }
    }

    /// <summary>
    /// Blends four interpolations inside cell (3,3) using the corner shares. ImageHeaderInfo
    /// carries the result: its width and height fields hold the target column and row, and its mask
    /// fields hold the four channels. The shifts of 1 are half a cell, so InterpolateCell runs at
    /// (u, v) of (0.5, 0.5), (0, 0.5), (0, 0) and (0.5, 0).
    /// </summary>
    private ImageHeaderInfo ComputePixel(EdgeAwareResizer.BicubicPatch patch)
    {
        EdgeAwareResizer.WindowSampler sampler = new EdgeAwareResizer.WindowSampler();
        sampler.Window = patch;
        double[] bottomRightWeights = new double[4];
        double[] topRightWeights = new double[4];
        double[] topLeftWeights = new double[4];
        double[] bottomLeftWeights = new double[4];
        ComputeCornerWeights(sampler.Window, bottomRightWeights, topRightWeights, topLeftWeights, bottomLeftWeights);
        // For a window at (column, row), grid[3,3] holds source pixel (column + 4, row + 4) with
        // center column + 4.5. That makes x = column + 5.5 and y = row + 5.5.
        patch.GetCellCenter(3, 3, out double x, out double y);
        EdgeAwareResizer.SampleFunction origin = new EdgeAwareResizer.SampleFunction(sampler.SampleOrigin);
        EdgeAwareResizer.SampleFunction shiftX = new EdgeAwareResizer.SampleFunction(sampler.SampleShiftX);
        EdgeAwareResizer.SampleFunction shiftXY = new EdgeAwareResizer.SampleFunction(sampler.SampleShiftXY);
        EdgeAwareResizer.SampleFunction shiftY = new EdgeAwareResizer.SampleFunction(sampler.SampleShiftY);
        double[] originValues = origin(x, y);
        double[] shiftXValues = shiftX(x, y);
        double[] shiftXYValues = shiftXY(x, y);
        double[] shiftYValues = shiftY(x, y);
        ImageHeaderInfo result = new ImageHeaderInfo();
        // Flooring gives the target position, so the window at (0, 0) writes pixel (5, 5).
        result.SetWidth((int)System.Math.Floor(x));
        result.SetHeight((int)System.Math.Floor(y));
        // bottomRight pairs with the unshifted sample, topRight with shiftY, topLeft with shiftXY
        // and bottomLeft with shiftX. The shares are non-negative and sum to 1, so the sum is a
        // weighted average of clamped samples; it is floored and clamped again before the ushort
        // cast.
        result.SetRedMask((ushort)System.Math.Max(System.Math.Min((int)System.Math.Floor(bottomRightWeights[0] * originValues[0] + topRightWeights[0] * shiftYValues[0] + topLeftWeights[0] * shiftXYValues[0] + bottomLeftWeights[0] * shiftXValues[0]), 65535), 0));
        result.SetGreenMask((ushort)System.Math.Max(System.Math.Min((int)System.Math.Floor(bottomRightWeights[1] * originValues[1] + topRightWeights[1] * shiftYValues[1] + topLeftWeights[1] * shiftXYValues[1] + bottomLeftWeights[1] * shiftXValues[1]), 65535), 0));
        result.SetBlueMask((ushort)System.Math.Max(System.Math.Min((int)System.Math.Floor(bottomRightWeights[2] * originValues[2] + topRightWeights[2] * shiftYValues[2] + topLeftWeights[2] * shiftXYValues[2] + bottomLeftWeights[2] * shiftXValues[2]), 65535), 0));
        result.SetAlphaMask((ushort)System.Math.Max(System.Math.Min((int)System.Math.Floor(bottomRightWeights[3] * originValues[3] + topRightWeights[3] * shiftYValues[3] + topLeftWeights[3] * shiftXYValues[3] + bottomLeftWeights[3] * shiftXValues[3]), 65535), 0));
        return result;
    }

    /// <summary>
    /// Carries what WriteResult needs through the pointer callback: the owning resizer, the
    /// read-only snapshot, the row stride and the window counts.
    /// </summary>
    private sealed class PassState
    {
        public EdgeAwareResizer Owner;
        public long[] Source;
        public int Stride;
        public int Columns;
        public int Rows;

        public PassState()
        {
        }

        /// <summary>
        /// Visits window positions row by row, builds each patch from Source and stores the
        /// computed pixel at the position ComputePixel returns, which is (row + 5, column + 5). For
        /// the last window, row height − 13, that is row height − 8, still inside the block.
        /// Windows never read target, so the visiting order does not change the result.
        /// </summary>
        internal unsafe void WriteResult(long* target, long* unused)
        {
            for (int row = 0; row < this.Rows; row++)
            {
                for (int column = 0; column < this.Columns; column++)
                {
                    EdgeAwareResizer.BicubicPatch patch = this.Owner.CreatePatch(this.Source, this.Stride, column, row);
                    ImageHeaderInfo pixel = this.Owner.ComputePixel(patch);
                    target[pixel.GetHeight() * this.Stride + pixel.GetWidth()] = (long)pixel.GetRedMask() << 48 | (long)pixel.GetGreenMask() << 32 | (long)pixel.GetBlueMask() << 16 | pixel.GetAlphaMask();
                }
            }
        }
    }

    /// <summary>
    /// Binds one patch to the four SampleFunction delegates, which all interpolate in cell (3,3) at
    /// the given point, one unit left, one unit up, or both.
    /// </summary>
    private sealed class WindowSampler
    {
        public EdgeAwareResizer.BicubicPatch Window;

        public WindowSampler()
        {
        }

        internal double[] SampleOrigin(double x, double y)
        {
            return this.Window.InterpolateCell(3, 3, x, y);
        }

        internal double[] SampleShiftX(double x, double y)
        {
            return this.Window.InterpolateCell(3, 3, x - 1d, y);
        }

        internal double[] SampleShiftXY(double x, double y)
        {
            return this.Window.InterpolateCell(3, 3, x - 1d, y - 1d);
        }

        internal double[] SampleShiftY(double x, double y)
        {
            return this.Window.InterpolateCell(3, 3, x, y - 1d);
        }
    }

    /// <summary>
    /// Holds a copy of the sample grid shifted one place down and right, so grid[c, r] is points[c
    /// − 1, r − 1] and index 0 along either axis holds null. Cell width and height come from the
    /// spacing of the first two points on each axis.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    private sealed class BicubicPatch
    {
        private readonly double cellWidth;
        private readonly double cellHeight;
        /// <summary>
        /// basisFunctions[i, j] weights grid point (column + i, row + j) in InterpolateCell.
        /// </summary>
        private readonly EdgeAwareResizer.BicubicPatch.BasisFunction[,] basisFunctions = new EdgeAwareResizer.BicubicPatch.BasisFunction[,] {
          { new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis00), new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis01), new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis02) },
          { new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis10), new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis11), new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis12) },
          { new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis20), new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis21), new EdgeAwareResizer.BicubicPatch.BasisFunction(EdgeAwareResizer.BicubicPatch.Basis22) }
        };

        private AffineTransform[,] grid;
        /// <summary>
        /// Both kernels are indexed [column offset, row offset]. verticalKernel takes the right
        /// column minus the left column and weights the middle row 2. horizontalKernel takes the
        /// bottom row minus the top row and weights the middle column 2.
        /// </summary>
        private double[,] verticalKernel = new double[,] { { -1.0, -2.0, -1.0 }, { 0.0, 0.0, 0.0 }, { 1.0, 2.0, 1.0 } };
        private double[,] horizontalKernel = new double[,] { { -1.0, 0.0, 1.0 }, { -2.0, 0.0, 2.0 }, { -1.0, 0.0, 1.0 } };
        /// <summary>
        /// epsilon and leftBias set the basis denominators (1 − a)·epsilon + a and (1 − b)·leftBias
        /// + b. topWeight mixes each basis's two terms as topWeight and 1 − topWeight.
        /// smoothingFactor scales every AverageCell result.
        /// </summary>
        private static double epsilon;
        private static double leftBias;
        private static double topWeight;
        private static double smoothingFactor;

        static BicubicPatch()
        {
            SetEpsilon(1E-09);
            SetLeftBias(24688.140000001);
            SetTopWeight(2.958360001);
            SetSmoothingFactor(0.03);
        }

        /// <summary>
        /// Copies each point into a new AffineTransform, so later changes to the caller's points do
        /// not reach the patch. For CreatePatch's 7×7 input, grid is 8×8 and the cell size is 2 ×
        /// 2.
        /// </summary>
        public BicubicPatch(AffineTransform[,] points)
        {
            if (points == null)
            {
                throw new System.ArgumentNullException(StringTable.GetString(1522534253));
            }

            // Must run before the cell size is read, because it guarantees at least 3×3 ordered
            // points; a smaller or unordered grid throws ImageException.
            ValidateGrid(points);
            cellWidth = points[1, 0].M11() - points[0, 0].M11();
            cellHeight = points[0, 1].M12() - points[0, 0].M12();
            int columns = points.GetLength(0);
            int rows = points.GetLength(1);
            grid = new AffineTransform[columns + 1, rows + 1];
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    AffineTransform source = points[i, j];
                    AffineTransform copy = new AffineTransform();
                    copy.M11(source.M11());
                    copy.M12(source.M12());
                    copy.M21(source.M21());
                    copy.M22(source.M22());
                    copy.Dx(source.Dx());
                    copy.Dy(source.Dy());
                    grid[i + 1, j + 1] = copy;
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

        public static double GetLeftBias()
        {
            return leftBias;
        }

        public static void SetLeftBias(double value)
        {
            leftBias = value;
        }

        public static double GetTopWeight()
        {
            return topWeight;
        }

        public static void SetTopWeight(double value)
        {
            topWeight = value;
        }

        public static double GetSmoothingFactor()
        {
            return smoothingFactor;
        }

        public static void SetSmoothingFactor(double value)
        {
            smoothingFactor = value;
        }

        /// <summary>
        /// With an 8×8 grid both counts are 6; CellRows counts along the first index and
        /// CellColumns along the second, and ComputeGradient uses them as exclusive upper bounds.
        /// </summary>
        public int CellRows()
        {
            return grid.GetLength(0) - 2;
        }

        public int CellColumns()
        {
            return grid.GetLength(1) - 2;
        }

        /// <summary>
        /// Sums basis-weighted channels of grid points (column..column + 2, row..row + 2) at u = (x
        /// − anchor x) / cellWidth and v = (y − anchor y) / cellHeight, then clamps each channel to
        /// 0–65535. Indexes below 1, or a 3×3 block past the grid, throw. A point more than one
        /// cell right of or below the anchor throws ImageException; points to the left or above are
        /// not rejected.
        /// </summary>
        public double[] InterpolateCell(int column, int row, double x, double y)
        {
            if (column < 1 || row < 1 || column + 3 > grid.GetLength(0) || row + 3 > grid.GetLength(1))
            {
                throw new SelneNo.CoreExceptions.IndexOutOFRangeException(string.Format(StringTable.GetString(1522533467), column, row));
            }

            if (x - this.grid[column, row].M11() > cellWidth || y - this.grid[column, row].M12() > cellHeight)
            {
                throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522533419));
            }

            // Example: an anchor at x 8.5, a cell width of 2 and x 9.5 give u = 0.5.
            double u = (x - this.grid[column, row].M11()) / cellWidth;
            double v = (y - this.grid[column, row].M12()) / cellHeight;
            double[] result = new double[4];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    AffineTransform point = this.grid[column + i, row + j];
                    double weight = this.basisFunctions[i, j](u, v);
                    result[0] += weight * point.M21();
                    result[1] += weight * point.M22();
                    result[2] += weight * point.Dx();
                    result[3] += weight * point.Dy();
                }
            }

            for (int channel = 0; channel < 4; channel++)
            {
                result[channel] = System.Math.Max(System.Math.Min(result[channel], 65535d), 0d);
            }

            return result;
        }

        /// <summary>
        /// Averages the four corner points of cell (column, row) per channel and multiplies by
        /// smoothingFactor, so with the default 0.03 an average of 1000 becomes 30. Both weight
        /// lists and ComputeGradient see these scaled values. column and row must be at least 1,
        /// since index 0 of grid is null.
        /// </summary>
        public double[] AverageCell(int column, int row)
        {
            return new double[] {
              (grid[column, row].M21() + this.grid[column + 1, row].M21() + this.grid[column, row + 1].M21() + this.grid[column + 1, row + 1].M21()) / 4d * GetSmoothingFactor(),
              (grid[column, row].M22() + this.grid[column + 1, row].M22() + this.grid[column, row + 1].M22() + this.grid[column + 1, row + 1].M22()) / 4d * GetSmoothingFactor(),
              (grid[column, row].Dx() + this.grid[column + 1, row].Dx() + this.grid[column, row + 1].Dx() + this.grid[column + 1, row + 1].Dx()) / 4d * GetSmoothingFactor(),
              (grid[column, row].Dy() + this.grid[column + 1, row].Dy() + this.grid[column, row + 1].Dy() + this.grid[column + 1, row + 1].Dy()) / 4d * GetSmoothingFactor()
            };
        }

        /// <summary>
        /// The cell's center is its top-left grid point plus half a cell in each direction.
        /// </summary>
        public void GetCellCenter(int column, int row, out double x, out double y)
        {
            x = this.grid[column, row].M11() + cellWidth / 2d;
            y = this.grid[column, row].M12() + cellHeight / 2d;
        }

        /// <summary>
        /// Applies both kernels to the AverageCell values of the cells around (column, row) and
        /// returns the per-channel magnitude √(v² + h²). Cells with column or row below 2, or not
        /// below CellRows or CellColumns, return zeros. That bound keeps the neighbor cells, column
        /// − 1 to column + 1, within the filled part of grid.
        /// </summary>
        public double[] ComputeGradient(int column, int row)
        {
            double[] result = new double[4];
            if (column < 2 || row < 2 || column >= CellRows() || row >= CellColumns())
            {
                return result;
            }

            double[] verticalSum = new double[4];
            double[] horizontalSum = new double[4];
            for (int j = 0; j < verticalKernel.GetLength(0); j++)
            {
                for (int i = 0; i < verticalKernel.GetLength(0); i++)
                {
                    // first and second read the same cell; first feeds the vertical sum and second
                    // the horizontal sum.
                    double[] first = AverageCell(i + column - 1, j + row - 1);
                    double[] second = AverageCell(i + column - 1, j + row - 1);
                    double verticalFactor = verticalKernel[i, j];
                    double horizontalFactor = horizontalKernel[i, j];
                    for (int channel = 0; channel < 4; channel++)
                    {
                        verticalSum[channel] += first[channel] * verticalFactor;
                        horizontalSum[channel] += second[channel] * horizontalFactor;
                    }
                }
            }

            for (int channel = 0; channel < 4; channel++)
            {
                // With v = 3 and h = 4 in a channel, the result is 5.
                result[channel] = System.Math.Sqrt(verticalSum[channel] * verticalSum[channel] + horizontalSum[channel] * horizontalSum[channel]);
            }

            return result;
        }

        /// <summary>
        /// Each basis is a sum of two products of an a-factor, chosen by the first index, and a
        /// b-factor, chosen by the second. Both denominators stay positive for a and b in 0..1.
        /// Every basis with first index 1 or 2 has a factor a, and every one with second index 1 or
        /// 2 has a factor b. So at (0, 0) only Basis00 is non-zero: it equals topWeight + (1 −
        /// topWeight) = 1, and the shiftXY sample is exactly grid point (3,3).
        /// </summary>
        private static double Basis00(double a, double b)
        {
            return
              (1.0 - a) * (1.0 - a) * (a + GetEpsilon()) * (1.0 - b) * (1.0 - b) * (1.0 + b) * GetTopWeight() / ((1.0 - a) * GetEpsilon() + a) +
              (1.0 + a) * (1.0 - a) * (1.0 - a) * (1.0 - b) * (1.0 - b) * (b + GetLeftBias()) * (1.0 - GetTopWeight()) / ((1.0 - b) * GetLeftBias() + b);
        }

        private static double Basis01(double a, double b)
        {
            return
              (1.0 - a) * (1.0 - a) * (a + GetEpsilon()) * b * (1.0 + 2.0 * b - 2.0 * b * b) * GetTopWeight() / ((1.0 - a) * GetEpsilon() + a) +
              (1.0 - a) * (1.0 - a) * (1.0 + a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * GetLeftBias()) * (1.0 - GetTopWeight()) / ((1.0 - b) * GetLeftBias() + b);
        }

        private static double Basis02(double a, double b)
        {
            return
              -(1.0 - a) * (1.0 - a) * (a + GetEpsilon()) * b * b * (1.0 - b) * GetTopWeight() / ((1.0 - a) * GetEpsilon() + a) -
              (1.0 - a) * (1.0 - a) * (1.0 + a) * b * b * (1.0 - b) * (1.0 - GetTopWeight()) / ((1.0 - b) * GetLeftBias() + b);
        }

        private static double Basis10(double a, double b)
        {
            return
              a * (3.0 * a - 2.0 * a * a + (1.0 - a) * GetEpsilon()) * (1.0 - b) * (1.0 - b) * (1.0 + b) * GetTopWeight() / ((1.0 - a) * GetEpsilon() + a) +
              a * (1.0 + 2.0 * a - 2.0 * a * a) * (1.0 - b) * (1.0 - b) * (b + GetLeftBias()) * (1.0 - GetTopWeight()) / ((1.0 - b) * GetLeftBias() + b);
        }

        private static double Basis11(double a, double b)
        {
            return
              a * (3.0 * a - 2.0 * a * a + (1.0 - a) * GetEpsilon()) * b * (1.0 + 2.0 * b - 2.0 * b * b) * GetTopWeight() / ((1.0 - a) * GetEpsilon() + a) +
              a * (1.0 + 2.0 * a - 2.0 * a * a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * GetLeftBias()) * (1.0 - GetTopWeight()) / ((1.0 - b) * GetLeftBias() + b);
        }

        private static double Basis12(double a, double b)
        {
            return
              -a * (3.0 * a - 2.0 * a * a + (1.0 - a) * GetEpsilon()) * b * b * (1.0 - b) * GetTopWeight() / ((1.0 - a) * GetEpsilon() + a) -
              a * (1 + 2 * a - 2 * a * a) * b * b * (1 - b) * (1 - GetTopWeight()) / ((1 - b) * GetLeftBias() + b);
        }

        private static double Basis20(double a, double b)
        {
            return
              -a * a * (1 - a) * (1 - b) * (1 - b) * (1 + b) * GetTopWeight() / ((1 - a) * GetEpsilon() + a) -
              a * a * (1 - a) * (1 - b) * (1 - b) * (b + GetLeftBias()) * (1 - GetTopWeight()) / ((1 - b) * GetLeftBias() + b);
        }

        private static double Basis21(double a, double b)
        {
            return
              -a * a * (1 - a) * b * (1 + 2 * b - 2 * b * b) * GetTopWeight() / ((1 - a) * GetEpsilon() + a) -
              a * a * (1 - a) * b * (3 * b - 2 * b * b + (1 - b) * GetLeftBias()) * (1 - GetTopWeight()) / ((1 - b) * GetLeftBias() + b);
        }

        private static double Basis22(double a, double b)
        {
            return
              a * a * (1 - a) * b * b * (1 - b) * GetTopWeight() / ((1 - a) * GetEpsilon() + a) +
              a * a * (1 - a) * b * b * (1 - b) * (1 - GetTopWeight()) / ((1 - b) * GetLeftBias() + b);
        }

        /// <summary>
        /// Requires at least 3 points on each axis. For each point that has both a right and a
        /// lower neighbor, x must rise to the right with y equal within 1e-8, x must be equal with
        /// y rising downward, and both must rise diagonally. The first failure throws
        /// ImageException.
        /// </summary>
        private void ValidateGrid(AffineTransform[,] points)
        {
            int columns = points.GetLength(0);
            int rows = points.GetLength(1);
            if (columns < 3 || rows < 3)
            {
                throw new SelneNo.CoreExceptions.ImageException(string.Format(StringTable.GetString(1522533389), 3));
            }

            for (int i = 0; i < columns - 1; i++)
            {
                for (int j = 0; j < rows - 1; j++)
                {
                    if (
                      !(points[i, j].M11() < points[i + 1, j].M11()) ||
                      !(System.Math.Abs(points[i, j].M12() - points[i + 1, j].M12()) <= 1E-08) ||
                      !(System.Math.Abs(points[i, j].M11() - points[i, j + 1].M11()) <= 1E-08) ||
                      !(points[i, j].M12() < points[i, j + 1].M12()) ||
                      !(points[i, j].M11() < points[i + 1, j + 1].M11()) ||
                      !(points[i, j].M12() < points[i + 1, j + 1].M12()))
                    {
                        throw new SelneNo.CoreExceptions.ImageException(StringTable.GetString(1522533570));
                    }
                }
            }
        }

        internal delegate double BasisFunction(double x, double y);
    }

    public delegate double[] SampleFunction(double x, double y);
}
