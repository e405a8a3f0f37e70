/*
 * Resamples a packed 32-bit image through a Lanczos adapter, then recomputes interior pixels from
 * 7x7 windows that sample every second pixel. For each window, a nested BicubicSurface holds the
 * samples as a padded point grid and supplies cell averages, Sobel gradient sizes and patch
 * evaluations. Per neighbouring cell, a distance weight, a gradient weight and an opposite-pair
 * weight are multiplied and folded into four quadrant shares that sum to one per channel. These
 * shares blend four patch samples near the window centre into one output pixel. Windows read from
 * a copy of the resampled image and each writes a different pixel, so columns run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class WbrfResizer : IDataFilter
{
    /// <summary>
    /// The static constructor sets these tuning values. Because they are static, a setter call
    /// changes them for every instance, including any refinement already running on other threads.
    /// </summary>
    static double sigma;
    static double radius;
    static double spread;

    static WbrfResizer()
    {
        Sigma(1981.000000001);
        Radius(127.500000001);
        Spread(46.000000001);
    }

    public WbrfResizer()
    {
    }

    /// <summary>
    /// Gaussian spread of the distance weights.
    /// </summary>
    public static double Sigma()
    {
        return sigma;
    }

    /// <summary>
    /// getWeights divides squared distance by this value. With 1981.000000001, an edge neighbour 2
    /// pixels away gets exp(-4/1981) ≈ 0.998 and a diagonal one gets exp(-8/1981) ≈ 0.996.
    /// </summary>
    public static void Sigma(double value)
    {
        sigma = value;
    }

    /// <summary>
    /// Spread of the gradient weights.
    /// </summary>
    public static double Radius()
    {
        return radius;
    }

    /// <summary>
    /// getRGBADiffs divides each squared gradient size by this value: a size of 12 gives
    /// exp(-144/127.5) ≈ 0.32.
    /// </summary>
    public static void Radius(double value)
    {
        radius = value;
    }

    /// <summary>
    /// Spread of the diagonal difference weights.
    /// </summary>
    public static double Spread()
    {
        return spread;
    }

    /// <summary>
    /// Ln divides each squared pair difference by this value: a difference of 6 gives exp(-36/46) ≈
    /// 0.46.
    /// </summary>
    public static void Spread(double value)
    {
        spread = value;
    }

    /// <summary>
    /// Resamples an image and refines every pixel of the result.
    /// </summary>
    /// <param name="image">An array of colors representing the image.</param>
    /// <param name="option">Passed on to the resampler.</param>
    /// <param name="width">The width of the image.</param>
    /// <param name="height">The height of the image.</param>
    /// <returns>An array of the refined pixels.</returns>
    public int[] Filter(int[] image, int option, int width, int height)
    {
        if (image == null) throw new ArgumentNullException(StringTable.d(2013400159));

        // A new adapter and kernel are built on every call. Their output array is refined in place
        // by Out and then returned.
        LanczosAdapter holder = new LanczosAdapter(new LanczosKernel());
        int[] result = holder.Filter(image, option, width, height);
        // Out is given the input's width and height and indexes rows with that width, so the
        // resampled array must keep the same row length for the windows to line up.
        Out(result, width, height);

        return result;
    }

    /// <summary>
    /// Refines the pixel grid.
    /// </summary>
    /// <param name="grid">we're going to overwrite this.</param>
    /// <param name="width">Width of image.</param>
    /// <param name="height">Height of image.</param>
    unsafe void Out(int[] grid, int width, int height)
    {
        // The 7x7 sample steps by 2, so it reaches 12 pixels right and down of (x, y). Both loops
        // therefore stop where the last window ends at the edge: with width 20, x runs 0..7 and
        // reads up to column 19. Below 13 the loops do nothing and the resampled pixels stay as
        // they are.
        int localWidth = width - 12;
        int localHeight = height - 12;

        // Windows read from this snapshot while results go into grid. A pixel that is already
        // refined therefore never feeds another window, and the parallel order cannot change the
        // output.
        int[] originalPixels = new int[grid.Length];
        Array.Copy(grid, originalPixels, grid.Length);

        // The lambda receives a pointer as its first argument and writes every refined pixel
        // through it.
        ParallelPacker.d(grid, null, ((imageOverhaulData, unused) =>
            {
                // Columns of window origins run in parallel; each inner loop walks every row
                // origin for its column.
                Parallel.For(0, localWidth, x=>
                    {
                        for (int y = 0; y < localHeight; y++)
                        {
                            var pixelGrid = getPixels(originalPixels, width, height, x, y);
                            // Do gives window (x, y) left x + 5 and top y + 5, the centre of its
                            // middle cell. Window (0, 0) therefore writes pixel (5, 5), and no two
                            // windows write the same pixel. The four channels are packed back with
                            // the first in the top byte, as getPixels unpacked them.
                            var cell = Do(pixelGrid);
                            *(imageOverhaulData + cell.GetTop() * width + cell.GetLeft()) = (cell.GetFirstFlag() << 24) | (cell.GetSecondFlag() << 16) | (cell.GetThirdFlag() << 8) | (cell.GetFourthFlag());
                        }
                    });
            }));
    }

    /// <summary>
    /// Retrieves every second pixel around the provided coordinates and sets it in a 7x7 grid.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="width">The width of the image.</param>
    /// <param name="height">The height of the image.</param>
    /// <param name="xGridSquareCoordinate">The x-coordinate of the first pixel of the grid.</param>
    /// <param name="yGridSquareCoordinate">The y-coordinate of the first pixel of the grid.</param>
    /// <returns>7x7 grid of color-filled points.</returns>
    /// <exception cref="ArgumentNullException">Image data is null.</exception>
    BicubicSurface getPixels(int[] image, int width, int height, int xGridSquareCoordinate, int yGridSquareCoordinate)
    {
        if (image == null) throw new ArgumentNullException(StringTable.d(2013400130));

        SurfacePoint[,] grid = new SurfacePoint[7, 7];

        for (int i = 0; i < 7; i++)
        {
            // Rows step by two pixels: i = 3 reads row y + 6, the window's middle row.
            int yPixel = yGridSquareCoordinate + i + i;

            for (int j = 0; j < 7; j++)
            {
                int xPixel = xGridSquareCoordinate + j + j;

                // This row-major lookup stays in range because Out limits origins to width - 12
                // and height - 12.
                int pixel = image[yPixel * width + xPixel];

                SurfacePoint point = new SurfacePoint();
                // Coordinates are pixel centres 2 apart in both directions, which is the dx and dy
                // that BicubicSurface derives.
                point.d(xPixel + .5);
                point.v(yPixel + .5);
                // Channels are split from the packed int highest byte first. The byte cast keeps
                // only the low eight bits after each shift.
                point.c((byte)((pixel >> 24)));
                point.t((byte)((pixel >> 16)));
                point.n((byte)((pixel >> 8)));
                point.B((byte)((pixel)));
                // Indexed [column, row], matching BicubicSurface, whose first index runs along x.
                grid[j, i] = point;
            }
        }

        return new BicubicSurface(grid);
    }

    /// <summary>
    /// Applies the 2D Gaussian function to the cell centers.
    /// </summary>
    /// <param name="grid">The cells we want to weight.</param>
    /// <returns>List of weights for each cell in the grid.</returns>
    /// <exception cref="ArgumentNullException">Grid is null.</exception>
    List<double> getWeights(BicubicSurface grid)
    {
        double uX = 0;
        double uY = 0;
        double x = 0;
        double y = 0;

        if (grid == null) throw new ArgumentNullException(StringTable.d(2013400137));

        // Index 0 is a placeholder, so cell (j, i) with j and i in 2..4 lands at 1 + 3(i - 2) + (j
        // - 2). Indices 1 to 3 are the smallest-y row, 5 is the centre (3, 3) and 9 is the
        // largest-x, largest-y corner; getRGBADiffs and Ln use the same layout.
        List<double> weights = new List<double> { 0 };

        grid.GetCellCenter(3, 3, out uX, out uY);

        for (int i = 2; i < 5; i++)
        {
            for (int j = 2; j < 5; j++)
            {
                grid.GetCellCenter(j, i, out x, out y);
                // Neighbouring cell centres lie 2 apart, so squared distances are 4 for edge cells
                // and 8 for corners.
                weights.Add(Math.Exp(-((x - uX) * (x - uX) + (y - uY) * (y - uY)) / Sigma()));
            }
        }

        // The centre cell's own weight, exp(0) = 1, is dropped so that only its eight neighbours
        // count.
        weights[5] = 0;

        return weights;
    }

    /// <summary>
    /// Turns each neighbour's per-channel gradient size g into exp(-g² / Radius): flat areas give 1
    /// and strong edges approach 0.
    /// </summary>
    List<double[]> getRGBADiffs(BicubicSurface grid)
    {
        if (grid == null) throw new ArgumentNullException(StringTable.d(2013400124));

        List<double[]> results = new List<double[]> { new double[4] };

        for (int i = 2; i < 5; i++)
        {
            for (int j = 2; j < 5; j++)
            {
                // Cells 2..4 all pass GetGradientMagnitude's range check on a 7x7 window, where
                // PatchRows and PatchColumns are 6.
                double[] centerCellOffset = grid.GetGradientMagnitude(j, i);
                for (int n = 0; n < centerCellOffset.Length; n++)
                {
                    centerCellOffset[n] = Math.Exp(-(centerCellOffset[n] * centerCellOffset[n]) / Radius());
                }

                results.Add(centerCellOffset);
            }
        }

        // As in getWeights, the centre entry is zeroed and index 0 is a placeholder.
        results[5] = new double[4];
        return results;
    }

    /// <summary>
    /// Per channel, measures how far the centre cell stands out from each opposite pair of
    /// neighbours and maps that through exp(-d² / Spread).
    /// </summary>
    List<double[]> Ln(BicubicSurface grid)
    {
        if (grid == null) throw new ArgumentNullException(StringTable.d(2013400099));

        double[] diffEast = new double[4], diffNorth = new double[4], diffWest = new double[4], diffSouth = new double[4];

        // Each difference is twice the centre minus both cells of an opposite pair: the two
        // diagonals, the vertical pair and the horizontal pair.
        double[] centerCell = grid.GetCellAverages(3, 3);
        double[] westCell = grid.GetCellAverages(2, 2);
        double[] eastCell = grid.GetCellAverages(4, 4);
        double[] southCell = grid.GetCellAverages(3, 2);
        double[] northCell = grid.GetCellAverages(3, 4);
        double[] center_south = grid.GetCellAverages(4, 2);
        double[] center_north = grid.GetCellAverages(2, 4);
        double[] west_north = grid.GetCellAverages(2, 3);
        double[] east_south = grid.GetCellAverages(4, 3);

        for (int i = 0; i < 4; i++)
        {
            diffEast[i] = 2 * centerCell[i] - westCell[i] - eastCell[i];
            diffNorth[i] = 2 * centerCell[i] - southCell[i] - northCell[i];
            diffWest[i] = 2 * centerCell[i] - center_south[i] - center_north[i];
            diffSouth[i] = 2 * centerCell[i] - west_north[i] - east_south[i];

            // Example: a centre average of 6 with both diagonal cells at 3 gives 12 - 3 - 3 = 6,
            // then exp(-36/46) ≈ 0.46.
            diffEast[i] = Math.Exp(-diffEast[i] * diffEast[i] / Spread());
            diffNorth[i] = Math.Exp(-diffNorth[i] * diffNorth[i] / Spread());
            diffSouth[i] = Math.Exp(-diffSouth[i] * diffSouth[i] / Spread());
            diffWest[i] = Math.Exp(-diffWest[i] * diffWest[i] / Spread());
        }

        // Entries follow the getWeights layout, so both cells of a pair share one value. Index 1
        // (2,2) and 9 (4,4) get diffEast, 2 and 8 get diffNorth, 3 and 7 get diffWest, 4 and 6 get
        // diffSouth, and 0 and 5 are zero.
        return new List<double[]> { new double[4], diffEast, diffNorth, diffWest, diffSouth, new double[4], diffSouth, diffWest, diffNorth, diffEast };
    }

    /// <summary>
    /// Multiplies the three weight sets per cell and channel, then splits the result into four
    /// quadrant shares written into the caller's arrays, which need at least four entries each.
    /// </summary>
    void Whenever(BicubicSurface grid, double[] east, double[] south, double[] west, double[] north)
    {
        if (grid == null) throw new ArgumentNullException(StringTable.d(2013400086));

        List<double> weights = getWeights(grid);
        List<double[]> pixelDiffs = getRGBADiffs(grid);
        List<double[]> normalDiffs = Ln(grid);

        List<double[]> diffProducts = new List<double[]>();

        for (int i = 0; i < weights.Count; i++)
        {
            double weight = weights[i];
            double[] curPixelDiff = pixelDiffs[i];
            double[] curNormalDiff = normalDiffs[i];

            double[] products = new double[4];

            for (int c = 0; c < 4; c++)
            {
                // Entries 0 and 5 always give zero, because their weight is zero.
                products[c] = weight * curPixelDiff[c] * curNormalDiff[c];
            }

            diffProducts.Add(products);
        }

        for (int c = 0; c < 4; c++)
        {
            // Edge cells count twice because each belongs to two quadrants, while each corner
            // belongs to one, so the four shares below sum to 1. If all products equal p, the sum
            // is 12p and each share is 3p / 12p = 0.25.
            double partitionSum = diffProducts[1][c] + diffProducts[3][c] + diffProducts[7][c] + diffProducts[9][c] + 2 * (diffProducts[2][c] + diffProducts[4][c] + diffProducts[6][c] + diffProducts[8][c]);
            // If every product is zero, the four outputs are taken as equal.
            if (partitionSum == 0)
            {
                east[c] = south[c] = west[c] = north[c] = 0.25;
                continue;
            }

            // Each share is one corner plus its two adjacent edge cells. East takes 6, 8 and 9
            // (larger x and y), south takes 4, 7 and 8, west takes 1, 2 and 4, and north takes 2,
            // 3 and 6.
            east[c] = (diffProducts[6][c] + diffProducts[8][c] + diffProducts[9][c]) / partitionSum;
            south[c] = (diffProducts[4][c] + diffProducts[7][c] + diffProducts[8][c]) / partitionSum;
            west[c] = (diffProducts[1][c] + diffProducts[2][c] + diffProducts[4][c]) / partitionSum;
            north[c] = (diffProducts[2][c] + diffProducts[3][c] + diffProducts[6][c]) / partitionSum;
        }
    }

    /// <summary>
    /// Builds the refined pixel for one window by blending four patch samples at and around the
    /// centre of cell (3, 3), each weighted by a quadrant share.
    /// </summary>
    PixelHeader Do(BicubicSurface grid)
    {
        double[] north = new double[4], south = new double[4], east = new double[4], west = new double[4];

        // Arguments bind by position. Here north receives Whenever's east share (cells 6, 8, 9),
        // south receives its south share, east receives its west share (1, 2, 4) and west receives
        // its north share (2, 3, 6).
        Whenever(grid, north, south, east, west);

        double x = 0, y = 0;
        // This is the centre of the window's middle cell: (a + 5.5, b + 5.5) for a window whose
        // origin is (a, b).
        grid.GetCellCenter(3, 3, out x, out y);

        // The other samples lie one pixel left, up-left and up from the centre. With spacing 2,
        // the four samples are local offsets (0.5, 0.5), (0, 0.5), (0, 0) and (0.5, 0) inside
        // patch (3, 3).
        SampleFunction centerPixelHandler = (x1, y1) => grid.EvaluateAt(3, 3, x1, y1);
        SampleFunction westPixelHandler = (x1, y1) => grid.EvaluateAt(3, 3, x1 - 1, y1);
        SampleFunction northWestPixelHandler = (x1, y1) => grid.EvaluateAt(3, 3, x1 - 1, y1 - 1);
        SampleFunction northPixelHandler = (x1, y1) => grid.EvaluateAt(3, 3, x1, y1 - 1);

        double[] centerPixel = centerPixelHandler(x, y);
        double[] westPixel = westPixelHandler(x, y);
        double[] northWestPixel = northWestPixelHandler(x, y);
        double[] northPixel = northPixelHandler(x, y);

        PixelHeader refinedPixel = new PixelHeader();
        // Left and top are the floor of the centre, a + 5 and b + 5, which is the pixel Out
        // overwrites.
        refinedPixel.SetLeft((int)Math.Floor(x));
        refinedPixel.SetTop((int)Math.Floor(y));
        // Channel 0 is the top byte from getPixels. Its four samples are weighted by the share of
        // the cells on their side: the centre sample by the larger-x, larger-y quadrant and
        // westPixel by the smaller-x, larger-y one. The sum is then floored and clamped to 0..255.
        refinedPixel.SetFirstFlag((byte)Math.Max(Math.Min((int)Math.Floor(north[0] * centerPixel[0] + south[0] * westPixel[0] + east[0] * northWestPixel[0] + west[0] * northPixel[0]), 255), 0));
        refinedPixel.SetSecondFlag((byte)Math.Max(Math.Min((int)Math.Floor(north[1] * centerPixel[1] + south[1] * westPixel[1] + east[1] * northWestPixel[1] + west[1] * northPixel[1]), 255), 0));
        refinedPixel.SetThirdFlag((byte)Math.Max(Math.Min((int)Math.Floor(north[2] * centerPixel[2] + south[2] * westPixel[2] + east[2] * northWestPixel[2] + west[2] * northPixel[2]), 255), 0));
        refinedPixel.SetFourthFlag((byte)Math.Max(Math.Min((int)Math.Floor(north[3] * centerPixel[3] + south[3] * westPixel[3] + east[3] * northWestPixel[3] + west[3] * northPixel[3]), 255), 0));

        return refinedPixel;
    }

    /// <summary>
    /// Wrapper class for pixel grids.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    private sealed class BicubicSurface
    {
        /// <summary>
        /// Sample spacing, taken from the first pair of points; it is 2 for windows built by
        /// getPixels.
        /// </summary>
        readonly double dx;
        readonly double dy;
        /// <summary>
        /// Copy of the input grid shifted by one in both indices. Index 0 of each dimension is
        /// never filled, so valid indices start at 1.
        /// </summary>
        readonly SurfacePoint[,] database;

        /// <summary>
        /// Alpha, beta and gamma feed the basis functions, and lambda scales cell averages. Like
        /// the outer constants, they are shared by every surface.
        /// </summary>
        static double alpha;
        static double beta;
        static double gamma;
        static double lambda;

        static BicubicSurface()
        {
            Alpha(1e-09);
            Beta(24688.140000001);
            Gamma(2.958360001);
            Lambda(0.03);
        }

        /// <summary>
        /// Each basis function adds two terms. One is scaled by Gamma and divided by (1 -
        /// dx1)·Alpha + dx1; the other is scaled by 1 - Gamma (about -1.958 here) and divided by (1
        /// - dy1)·Beta + dy1. Every first term has a factor of dx1 + Alpha or dx1, so it stays
        /// finite at dx1 = 0, where its divisor falls to Alpha.
        /// </summary>
        static readonly BasisFunction northeast = (dx1, dy1) =>
                (1 - dx1) * (1 - dx1) * (dx1 + Alpha()) * (1 - dy1) * (1 - dy1) * (1 + dy1) * Gamma() / ((1 - dx1) * Alpha() + dx1) +
                (1 + dx1) * (1 - dx1) * (1 - dx1) * (1 - dy1) * (1 - dy1) * (dy1 + Beta()) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction southeast = (dx1, dy1) =>
                (1 - dx1) * (1 - dx1) * (dx1 + Alpha()) * dy1 * (1 + 2 * dy1 - 2 * dy1 * dy1) * Gamma() / ((1 - dx1) * Alpha() + dx1) +
                (1 - dx1) * (1 - dx1) * (1 + dx1) * dy1 * (3 * dy1 - 2 * dy1 * dy1 + (1 - dy1) * Beta()) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction southwest = (dx1, dy1) =>
                -((1 - dx1) * (1 - dx1) * (dx1 + Alpha()) * dy1 * dy1 * (1 - dy1) * Gamma()) / ((1 - dx1) * Alpha() + dx1) -
                (1 - dx1) * (1 - dx1) * (1 + dx1) * dy1 * dy1 * (1 - dy1) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction northwest = (dx1, dy1) =>
                dx1 * (3 * dx1 - 2 * dx1 * dx1 + (1 - dx1) * Alpha()) * (1 - dy1) * (1 - dy1) * (1 + dy1) * Gamma() / ((1 - dx1) * Alpha() + dx1) +
                dx1 * (1 + 2 * dx1 - 2 * dx1 * dx1) * (1 - dy1) * (1 - dy1) * (dy1 + Beta()) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction curnortheast = (dx1, dy1) =>
                dx1 * (3 * dx1 - 2 * dx1 * dx1 + (1 - dx1) * Alpha()) * dy1 * (1 + 2 * dy1 - 2 * dy1 * dy1) * Gamma() / ((1 - dx1) * Alpha() + dx1) +
                dx1 * (1 + 2 * dx1 - 2 * dx1 * dx1) * dy1 * (3 * dy1 - 2 * dy1 * dy1 + (1 - dy1) * Beta()) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction curnorthwest = (dx1, dy1) =>
                -(dx1 * (3 * dx1 - 2 * dx1 * dx1 + (1 - dx1) * Alpha()) * dy1 * dy1 * (1 - dy1) * Gamma()) / ((1 - dx1) * Alpha() + dx1) -
                dx1 * (1 + 2 * dx1 - 2 * dx1 * dx1) * dy1 * dy1 * (1 - dy1) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction curwest = (dx1, dy1) =>
                -(dx1 * dx1 * (1 - dx1) * (1 - dy1) * (1 - dy1) * (1 + dy1) * Gamma()) / ((1 - dx1) * Alpha() + dx1) -
                dx1 * dx1 * (1 - dx1) * (1 - dy1) * (1 - dy1) * (dy1 + Beta()) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction curnorth = (dx1, dy1) =>
                -(dx1 * dx1 * (1 - dx1) * dy1 * (1 + 2 * dy1 - 2 * dy1 * dy1) * Gamma()) / ((1 - dx1) * Alpha() + dx1) -
                dx1 * dx1 * (1 - dx1) * dy1 * (3 * dy1 - 2 * dy1 * dy1 + (1 - dy1) * Beta()) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);
        static readonly BasisFunction curcurnorth = (dx1, dy1) =>
                dx1 * dx1 * (1 - dx1) * dy1 * dy1 * (1 - dy1) * Gamma() / ((1 - dx1) * Alpha() + dx1) +
                dx1 * dx1 * (1 - dx1) * dy1 * dy1 * (1 - dy1) * (1 - Gamma()) / ((1 - dy1) * Beta() + dy1);

        /// <summary>
        /// EvaluateAt uses basis[i, j] to weight database[x + i, y + j], so the first index runs
        /// along x as in the grid.
        /// </summary>
        readonly BasisFunction[,] basis = new BasisFunction[,]
        {
            { northeast, southeast, southwest },
            { northwest, curnortheast, curnorthwest },
            { curwest, curnorth, curcurnorth }
        };

        /// <summary>
        /// These are Sobel masks. GetGradientMagnitude indexes both with i along x and j along y,
        /// so yLn's rows weight the x offset and xLn's columns weight the y offset.
        /// </summary>
        readonly int[,] yLn = new int[,]
        {
            { -1, -2, -1 },
            { 0, 0, 0 },
            { 1, 2, 1 }
        };
        readonly int[,] xLn = new int[,]
        {
            { -1, 0, 1 },
            { -2, 0, 2 },
            { -1, 0, 1 }
        };

        public BicubicSurface(SurfacePoint[,] grid)
        {
            if (grid == null) throw new ArgumentNullException(StringTable.d(2013400320));

            // Grids smaller than 3x3, or whose coordinates don't increase along each index, are
            // rejected before any point is read.
            ValidateGrid(grid);

            // For getPixels windows, grid[1, 0] lies 2 pixels right of grid[0, 0], giving dx = dy
            // = 2.
            dx = grid[1, 0].d() - grid[0, 0].d();
            dy = grid[0, 1].v() - grid[0, 0].v();

            int width = grid.GetLength(0);
            int height = grid.GetLength(1);

            // One extra slot per dimension: a 7x7 grid becomes 8x8, with points at indices 1..7.
            database = new SurfacePoint[width + 1, height + 1];

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    SurfacePoint cur = grid[x, y];
                    // Each point is rebuilt as a new SurfacePoint, so later changes to the
                    // caller's points don't reach the surface.
                    SurfacePoint copy = new SurfacePoint();
                    copy.d(cur.d());
                    copy.v(cur.v());
                    copy.c(cur.c());
                    copy.t(cur.t());
                    copy.n(cur.n());
                    copy.B(cur.B());
                    database[x + 1, y + 1] = copy;
                }
            }
        }

        public static double Alpha()
        {
            return alpha;
        }

        public static void Alpha(double value)
        {
            alpha = value;
        }

        public static double Beta()
        {
            return beta;
        }

        public static void Beta(double value)
        {
            beta = value;
        }

        public static double Gamma()
        {
            return gamma;
        }

        public static void Gamma(double value)
        {
            gamma = value;
        }

        public static double Lambda()
        {
            return lambda;
        }

        public static void Lambda(double value)
        {
            lambda = value;
        }

        public int PatchRows()
        {
            // This is 6 for a 7x7 grid; GetGradientMagnitude uses it as an exclusive upper bound.
            return database.GetLength(0) - 2;
        }

        public int PatchColumns()
        {
            return database.GetLength(1) - 2;
        }

        public double[] EvaluateAt(int x, int y, double lookupX, double lookupY)
        {
            // Patch (x, y) reads database[x..x + 2, y..y + 2], so x may run from 1 to GetLength -
            // 3, which is 1..5 for a 7x7 grid.
            if (x < 1 || y < 1 || x + 3 > database.GetLength(0) || y + 3 > database.GetLength(1))
                throw new DecodeException3(string.Format(StringTable.d(2013400567), x, y));
            // Only offsets more than one spacing past database[x, y] are rejected; smaller and
            // negative offsets pass.
            if (lookupX - database[x, y].d() > dx || lookupY - database[x, y].v() > dy)
                throw new InvalidGridException(StringTable.d(2013400519));

            // Offsets become fractions of a spacing: with dx 2, a lookup 1 pixel right of the
            // patch origin gives 0.5.
            double localdx = (lookupX - database[x, y].d()) / dx;
            double localdy = (lookupY - database[x, y].v()) / dy;

            double[] result = new double[4];

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    SurfacePoint curData = database[x + i, y + j];
                    double multiply = basis[i, j](localdx, localdy);

                    result[0] += multiply * curData.c();
                    result[1] += multiply * curData.t();
                    result[2] += multiply * curData.n();
                    result[3] += multiply * curData.B();
                }
            }

            for (int rr = 0; rr < 4; rr++)
            {
                // Each channel is clamped to 0..255 before the result is returned.
                result[rr] = Math.Max(Math.Min(result[rr], 255), 0);
            }

            return result;
        }

        public double[] GetCellAverages(int x, int y)
        {
            // Returns the per-channel average of the four points around cell (x, y), scaled by
            // Lambda; corners that are all 200 give 200 · 0.03 = 6. It reads database[x..x + 1,
            // y..y + 1] without checks, so x and y must lie between 1 and GetLength - 2.
            return new double[]
                {
                    (database[x, y].c() + database[x + 1, y].c() + database[x, y + 1].c() + database[x + 1, y + 1].c()) / 4 * Lambda(),
                    (database[x, y].t() + database[x + 1, y].t() + database[x, y + 1].t() + database[x + 1, y + 1].t()) / 4 * Lambda(),
                    (database[x, y].n() + database[x + 1, y].n() + database[x, y + 1].n() + database[x + 1, y + 1].n()) / 4 * Lambda(),
                    (database[x, y].B() + database[x + 1, y].B() + database[x, y + 1].B() + database[x + 1, y + 1].B()) / 4 * Lambda()
                };
        }

        public void GetCellCenter(int x, int y, out double rx, out double ry)
        {
            // Adds half a spacing to point (x, y): database[3, 3] at (a + 4.5, b + 4.5) gives (a +
            // 5.5, b + 5.5).
            rx = database[x, y].d() + dx / 2;
            ry = database[x, y].v() + dy / 2;
        }

        public double[] GetGradientMagnitude(int x, int y)
        {
            int r;

            double[] products = new double[4];

            // Cells x and y from 2 to PatchRows - 1 keep neighbours x - 1..x + 1 inside the filled
            // slots; any other cell returns all zeros.
            if (x < 2 || y < 2 || x >= PatchRows() || y >= PatchColumns())
                return products;

            double[] xAccumulators = new double[4];
            double[] yAccumulators = new double[4];

            // Applies a 3x3 Sobel over neighbouring cell averages. Example: if the larger-x column
            // averages 100 more than the smaller-x column before Lambda, the x sum is 4 · 100 ·
            // 0.03 = 12.
            for (int i = 0; i < yLn.GetLength(0); i++)
            {
                for (int j = 0; j < yLn.GetLength(0); j++)
                {
                    double[] imageData = this.GetCellAverages(i + x - 1, j + y - 1);
                    double[] imageData2 = this.GetCellAverages(i + x - 1, j + y - 1);

                    int curYLn = yLn[i, j];
                    int curXLn = xLn[i, j];

                    for (int k = 0; k < 4; k++)
                    {
                        xAccumulators[k] += imageData[k] * curYLn;
                        yAccumulators[k] += imageData2[k] * curXLn;
                    }
                }
            }

            for (r = 0; r < 4; r++)
            {
                // Per channel, the length of the x and y gradient pair.
                products[r] = Math.Sqrt(xAccumulators[r] * xAccumulators[r] + yAccumulators[r] * yAccumulators[r]);
            }

            return products;
        }

        void ValidateGrid(SurfacePoint[,] grid)
        {
            int width = grid.GetLength(0);
            int height = grid.GetLength(1);

            // Requiring at least 3 points in each direction also keeps grid[1, 0] and grid[0, 1]
            // in range for the spacing.
            if (width < 3 || height < 3)
                throw new InvalidGridException(string.Format(StringTable.d(2013400509), 3));

            for (int x = 0; x < width - 1; x++)
            {
                for (int y = 0; y < height - 1; y++)
                {
                    // Along the first index, each point must have a strictly larger x and the same
                    // y (within 1e-8). Along the second index it must have a strictly larger y and
                    // the same x, and its diagonal neighbour must be larger in both coordinates.
                    if (grid[x, y].d() >= grid[x + 1, y].d() || Math.Abs(grid[x, y].v() - grid[x + 1, y].v()) > 0.00000001 || Math.Abs(grid[x, y].d() - grid[x, y + 1].d()) > 0.00000001 || grid[x, y].v() >= grid[x, y + 1].v() || grid[x, y].d() >= grid[x + 1, y + 1].d() || grid[x, y].v() >= grid[x + 1, y + 1].v())
                        throw new InvalidGridException(StringTable.d(2013400188));
                }
            }
        }

        /// <summary>
        /// Takes local offsets within a patch as fractions of a spacing.
        /// </summary>
        delegate double BasisFunction(double dx, double dy);
    }

    /// <summary>
    /// Maps an image coordinate to four channel values; Do uses it to sample patch (3, 3).
    /// </summary>
    public delegate double[] SampleFunction(double x, double y);
}
