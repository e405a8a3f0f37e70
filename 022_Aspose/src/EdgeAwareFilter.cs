/*
 * Resamples a packed pixel buffer with a Lanczos-3 kernel, splits it into four byte channels,
 * smooths each channel with an edge-aware interpolation, and packs the channels back into an int
 * array. At each position, a 7 × 7 window of every other pixel is read from an unmodified copy of
 * the channel. The eight samples around the window centre are weighted by distance, by gradient
 * and by second difference, and these weights become four overlapping quadrant weights. Those
 * quadrant weights blend four directional interpolations evaluated at the centre, and the blended
 * value is written back into the channel.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions;

internal sealed partial class EdgeAwareFilter : IIndexMapper
{
    /// <summary>
    /// The three sigmas are static, so changing one affects every EdgeAwareFilter in the process.
    /// Each one divides a squared difference inside exp(-d² / sigma), so a larger sigma pushes its
    /// weights toward 1.
    /// </summary>
    static double spatialSigma;
    static double rangeSigma;
    static double intensitySigma;
    static EdgeAwareFilter()
    {
        SetSpatialSigma(1981.000000001);
        SetRangeSigma(127.500000001);
        SetIntensitySigma(46.000000001);
    }
    public static double GetSpatialSigma() { return spatialSigma; }
    public static void SetSpatialSigma(double value) { spatialSigma = value; }
    public static double GetRangeSigma() { return rangeSigma; }
    public static void SetRangeSigma(double value) { rangeSigma = value; }
    public static double GetIntensitySigma() { return intensitySigma; }
    public static void SetIntensitySigma(double value) { intensitySigma = value; }
    /// <summary>
    /// Throws if pixels is null. The filtered data is the resampler's output, not the input pixels.
    /// SourceBitmap reads that output as rows of width pixels. The four channels are filtered
    /// independently, then packed back in the same order, and Pack sets width through its out
    /// parameter.
    /// </summary>
    public int[] MapIndices(int[] pixels, int offset, int width, int height)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727491));
        }
        byte[][,] channels;
        {
            IScalable kernel = new Lanczos3Kernel();
            ImageResampler resampler = new ImageResampler(kernel);
            {
                int[] resampled = resampler.MapIndices(pixels, offset, width, height);
                var bitmap = new SourceBitmap(resampled, width);
                channels = new byte[][,] { bitmap.GetFirstChannel(), bitmap.GetSecondChannel(), bitmap.GetThirdChannel(), bitmap.GetFourthChannel() };
            }
        }
        foreach (var channel in channels)
        {
            FilterChannel(channel, width, height);
        }
        return ChannelPacker.Pack(channels[0], channels[1], channels[2], channels[3], out width);
    }
    /// <summary>
    /// Filters one channel in place. Every window is read from the source copy, so a pixel that has
    /// already been rewritten never feeds a later window, and the scan order does not change the
    /// output. CopyChannel throws ImageException unless the channel is exactly [width, height],
    /// with width as the first dimension.
    /// </summary>
    void FilterChannel(byte[,] channel, int width, int height)
    {
        byte[,] source = new byte[width, height];
        CopyChannel(channel, source);
        // A window spans 13 pixels, so a window starts only where x + 13 and y + 13 stay inside
        // the channel. Example: width 20 gives x from 0 to 6, and each window's centre sample is
        // source[x + 6, y + 6], so the centres cover columns 6 to 12. A channel under 14 pixels
        // wide or high is left untouched.
        for (int y = 0; y + 13 < height; y++)
        {
            for (int x = 0; x + 13 < width; x++)
            {
                var window = GetWindow(source, x, y);
                var pixel = InterpolatePixel(window);
                channel[pixel.X(), pixel.Y()] = (byte)Math.Floor(pixel.Value());
            }
        }
    }
    void CopyChannel(byte[,] source, byte[,] target)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727502));
        }
        if (target == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727541));
        }
        {
            var width = source.GetLength(0);
            var height = source.GetLength(1);
            if ((width != target.GetLength(0)) || (height != target.GetLength(1)))
            {
                throw new ImageException(StringTable.DecodeString(2109727520));
            }
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    target[x, y] = source[x, y];
                }
            }
        }
    }
    /// <summary>
    /// Takes every second pixel in both directions, giving 7 × 7 samples over a 13 × 13 area that
    /// starts at (left, top). Each sample keeps its channel value and the coordinates of that
    /// pixel's centre, hence the + 0.5. Points are indexed [column, row], so points[3, 3] comes
    /// from the pixel at (left + 6, top + 6).
    /// </summary>
    PixelWindow GetWindow(byte[,] channel, int left, int top)
    {
        if (channel == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727557));
        }
        // Throws ImageException when the 13-pixel span from left or top would pass the channel's
        // edge. The loop bounds in FilterChannel keep this from triggering there.
        if ((left + 13) > channel.GetLength(0) || (top + 13) > channel.GetLength(1))
        {
            throw new ImageException(string.Format(StringTable.DecodeString(2109727600), left, top));
        }
        DoublePoint[,] points = new DoublePoint[7, 7];
        for (int row = 0; row < 7; row++)
        {
            for (int column = 0; column < 7; column++)
            {
                var point = new DoublePoint();
                point.SetX((left + (2 * column)) + 0.5);
                point.SetY((top + (2 * row)) + 0.5);
                point.SetValue(channel[left + (2 * column), top + (2 * row)]);
                points[column, row] = point;
            }
        }
        return new PixelWindow(points);
    }
    /// <summary>
    /// Returns ten entries. Index 0 is a zero placeholder, so indices 1 to 9 run through the 3 × 3
    /// samples around the centre in row order: 1 NW, 2 N, 3 NE, 4 W, 5 centre, 6 E, 7 SW, 8 S, 9
    /// SE. Each weight falls off with the squared distance to the centre divided by spatialSigma.
    /// </summary>
    List<double> GetSpatialWeights(PixelWindow window)
    {
        if (window == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727372));
        }
        var list = new List<double>();
        list.Add(0);
        var weights = list;
        double centerX;
        double centerY;
        window.GetPosition(3, 3, out centerX, out centerY);
        for (int row = 2; row < 5; row++)
        {
            for (int column = 2; column < 5; column++)
            {
                double pointX;
                double pointY;
                window.GetPosition(column, row, out pointX, out pointY);
                weights.Add(Math.Exp(-((((pointX - centerX) * (pointX - centerX)) + ((pointY - centerY) * (pointY - centerY)))) / GetSpatialSigma()));
            }
        }
        // Index 5 is the centre itself; zeroing it keeps the centre out of every product and sum
        // built from these weights.
        weights[5] = 0;
        return weights;
    }
    /// <summary>
    /// Uses the same ten-entry layout as the spatial weights, driven by GetGradient at each
    /// neighbour. Example with the default sigma: a gradient of 10 gives exp(-100 / 127.5) ≈ 0.46,
    /// and a gradient of 0 gives 1.
    /// </summary>
    List<double> GetRangeWeights(PixelWindow window)
    {
        if (window == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727419));
        }
        var list = new List<double>();
        list.Add(0);
        var weights = list;
        for (int row = 2; row < 5; row++)
        {
            for (int column = 2; column < 5; column++)
            {
                double gradient = window.GetGradient(column, row);
                weights.Add(Math.Exp(-((gradient * gradient)) / GetRangeSigma()));
            }
        }
        weights[5] = 0;
        return weights;
    }
    /// <summary>
    /// Measures curvature along four lines through the centre as |2·centre − a − b|, where a and b
    /// are the two neighbours on that line. Example with the default sigma: a centre of 100 between
    /// 90 and 110 gives 0 and a weight of 1. A centre of 100 between 80 and 80 gives 40 and a
    /// weight of exp(-1600 / 46), which is practically 0, so neighbours across a ridge are
    /// suppressed.
    /// </summary>
    List<double> GetIntensityWeights(PixelWindow window)
    {
        if (window == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727398));
        }
        double diagonal = Math.Abs(((2 * window.GetValue(3, 3)) - window.GetValue(2, 2)) - window.GetValue(4, 4));
        double vertical = Math.Abs(((2 * window.GetValue(3, 3)) - window.GetValue(3, 2)) - window.GetValue(3, 4));
        double antiDiagonal = Math.Abs(((2 * window.GetValue(3, 3)) - window.GetValue(4, 2)) - window.GetValue(2, 4));
        double horizontal = Math.Abs(((2 * window.GetValue(3, 3)) - window.GetValue(2, 3)) - window.GetValue(4, 3));
        diagonal = Math.Exp(-((diagonal * diagonal)) / GetIntensitySigma());
        vertical = Math.Exp(-((vertical * vertical)) / GetIntensitySigma());
        antiDiagonal = Math.Exp(-((antiDiagonal * antiDiagonal)) / GetIntensitySigma());
        horizontal = Math.Exp(-((horizontal * horizontal)) / GetIntensitySigma());
        // Both neighbours on a line share that line's weight, placed in the same ten-entry layout
        // with zeros at index 0 and at the centre index 5.
        var weights = new List<double>() { 0, diagonal, vertical, antiDiagonal, horizontal, 0, horizontal, antiDiagonal, vertical, diagonal };
        return weights;
    }
    /// <summary>
    /// Splits the neighbourhood into four overlapping quadrants. Edge neighbours (2, 4, 6, 8)
    /// belong to two quadrants and corners to one, so total counts the edges twice and the four
    /// results sum to 1. If every neighbour weight is zero, total is zero and each result is 0.25.
    /// </summary>
    void ComputeDirectionWeights(PixelWindow window, out double southEast, out double northEast, out double northWest, out double southWest)
    {
        if (window == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727405));
        }
        var spatial = this.GetSpatialWeights(window);
        var range = this.GetRangeWeights(window);
        var intensity = this.GetIntensityWeights(window);
        var combined = new List<double>();
        var total = default(double);
        for (var index = 0; index < spatial.Count; index++)
        {
            combined.Add(spatial[index] * range[index] * intensity[index]);
        }
        // Example: if all eight neighbour weights equal w, total is 4w + 2·4w = 12w, and each
        // quadrant gets 3w / 12w = 0.25.
        total = combined[1] + combined[3] + combined[7] + combined[9] + (2 * (combined[2] + combined[4] + combined[6] + combined[8]));
        // Total can be exactly zero when every product underflows, because exp of a very negative
        // number rounds to 0 in double. This happens when, for example, every second difference is
        // very large. The equal split avoids dividing by zero.
        if (total == 0)
        {
            southEast = northEast = northWest = southWest = 0.25;
            return;
        }
        southEast = (combined[6] + combined[8] + combined[9]) / total;
        northEast = (combined[2] + combined[3] + combined[6]) / total;
        northWest = (combined[1] + combined[2] + combined[4]) / total;
        southWest = (combined[4] + combined[7] + combined[8]) / total;
    }
    /// <summary>
    /// Blends the four directional interpolations, each evaluated at the centre sample's position,
    /// using the quadrant weights, which sum to 1. The result's coordinates are that position
    /// floored, and FilterChannel writes the value there.
    /// </summary>
    IntegerPoint InterpolatePixel(PixelWindow window)
    {
        var context = new FilterContext();
        context.Window = window;
        double centerX;
        double centerY;
        this.ComputeDirectionWeights(context.Window, out var southEast, out var northEast, out var northWest, out var southWest);
        context.Window.GetPosition(3, 3, out centerX, out centerY);
        var southEastFunction = new InterpolationFunction(context.InterpolateSouthEast);
        var northEastFunction = new InterpolationFunction(context.InterpolateNorthEast);
        var northWestFunction = new InterpolationFunction(context.InterpolateNorthWest);
        var southWestFunction = new InterpolationFunction(context.InterpolateSouthWest);
        var result = new IntegerPoint();
        result.SetX((int)Math.Floor(centerX));
        result.SetY((int)Math.Floor(centerY));
        result.SetValue(Math.Max(Math.Min((byte)Math.Floor(southEast * southEastFunction(centerX, centerY) + northEast * northEastFunction(centerX, centerY) + northWest * northWestFunction(centerX, centerY) + southWest * southWestFunction(centerX, centerY)), (byte)255), (byte)0));
        return result;
    }
    sealed partial class FilterContext
    {
        /// <summary>
        /// Set before the four directional delegates are created, because those delegates are bound
        /// to this context's instance methods.
        /// </summary>
        public PixelWindow Window;
    }
    sealed partial class PixelWindow
    {
        readonly double spacingX;
        readonly double spacingY;
        DoublePoint[,] paddedPoints;
        double[,] verticalKernel;
        double[,] horizontalKernel;
        readonly PixelWindow.WindowFunction[,] basisFunctions;
        static double epsilon;
        static double scaleFactor;
        static double shapeFactor;
        static double blendFactor;
        /// <summary>
        /// Defaults for the static factors; being static, they are shared by every PixelWindow.
        /// </summary>
        static PixelWindow()
        {
            SetEpsilon(0.000000001);
            SetScaleFactor(24688.140000001);
            SetShapeFactor(2.958360001);
            SetBlendFactor(0.03);
        }
        internal delegate double WindowFunction(double x, double y);
        /// <summary>
        /// Copies each sample into a fresh DoublePoint in paddedPoints, shifted by one column and
        /// one row, so this constructor leaves column 0 and row 0 unfilled. The spacing is taken
        /// from the first two samples in each direction; for windows built by GetWindow, both
        /// spacings are 2.
        /// </summary>
        public PixelWindow(DoublePoint[,] points)
        {
            // These two arrays are the 3 × 3 Sobel kernels, one the transpose of the other.
            verticalKernel = new double[,] { { -1, -2, -1 }, { 0, 0, 0 }, { 1, 2, 1 } };
            horizontalKernel = new double[,] { { -1, 0, 1 }, { -2, 0, 2 }, { -1, 0, 1 } };
            basisFunctions = new PixelWindow.WindowFunction[,]
            {
                { new PixelWindow.WindowFunction(Basis00), new PixelWindow.WindowFunction(Basis01), new PixelWindow.WindowFunction(Basis02) }, { new PixelWindow.WindowFunction(Basis10), new PixelWindow.WindowFunction(Basis11), new PixelWindow.WindowFunction(Basis12) }, { new PixelWindow.WindowFunction(Basis20), new PixelWindow.WindowFunction(Basis21), new PixelWindow.WindowFunction(Basis22) } };
            if (points == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109729868));
            }
            {
                this.ValidatePoints(points);
                spacingX = points[1, 0].X() - points[0, 0].X();
                spacingY = points[0, 1].Y() - points[0, 0].Y();
                int columns = points.GetLength(0);
                int rows = points.GetLength(1);
                paddedPoints = new DoublePoint[columns + 1, rows + 1];
                for (int column = 0; column < columns; column++)
                {
                    for (int row = 0; row < rows; row++)
                    {
                        var point = new DoublePoint();
                        point.SetX(points[column, row].X());
                        point.SetY(points[column, row].Y());
                        point.SetValue(points[column, row].Value());
                        paddedPoints[column + 1, row + 1] = point;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Matches the four directional interpolators on FilterContext, which InterpolatePixel
    /// evaluates at the window centre.
    /// </summary>
    public delegate double InterpolationFunction(double x, double y);
}
