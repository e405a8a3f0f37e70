/*
 * Rotates a source pixel buffer into an output image by inverse mapping: for each output pixel in
 * the rotated area, the matching source pixel is looked up and written. Create fixes the output
 * size, either the source size or the rotated bounding box, and the constructor builds a forward
 * mapper for bounds and an inverse mapper for sampling, both centred on their images. Process
 * finds the rows to visit, pins the source array and runs rows in parallel through a per-call
 * state object whose callback writes each pixel.
 */
using System;
using System.Threading.Tasks;
using SelneNo;

/// <summary>
/// Rotates a raster image around its center
/// </summary>
internal sealed partial class RotationProcessor : PixelProcessorBase
{
    /// <summary>
    /// Maps source points to output points; used only to find the output area covered by the clip
    /// rectangle.
    /// </summary>
    private readonly MapperBase forwardMapper;

    /// <summary>
    /// Maps output points back to source points, so each visited output pixel samples at most one
    /// source pixel and no gaps appear.
    /// </summary>
    private readonly MapperBase inverseMapper;

    private RotationProcessor(Size initial, Size final, double cAngle, int padColor):
        base(final, padColor)
    {
        // Degrees to radians, e.g. 90 becomes π/2.
        double radians = cAngle * Math.PI / 180d;

        forwardMapper = new ForwardMapper(initial, final, radians);
        inverseMapper = new InverseMapper(initial, final, radians);
    }

    /// <summary>
    /// Creates a new rotation processor
    /// </summary>
    /// <param name="width">Source width</param>
    /// <param name="height">Source height</param>
    /// <param name="angle">Clockwise angle in degrees</param>
    /// <param name="autocrop">Whether the output size is adjusted to the rotated image</param>
    /// <param name="padColor">Color of the uncovered area</param>
    /// <returns>New processor</returns>
    public static RotationProcessor Create(
        int width,
        int height,
        float angle,
        bool autocrop,
        int padColor)
    {
        Size size = new Size(width, height);

        //===============New image size calc
        Size newSize;
        // With autocrop, the output is the rotated bounding box; for example, 100×50 at 90 degrees
        // gives 50×100.
        if (autocrop)
        {
            newSize = GetAdjustedSize(width, height, NormalizeAngle(angle));
        }
        else
        {
            newSize = size;
        }

        // The raw angle goes to the mappers; sine and cosine give the same values as for the
        // normalised angle.
        return new RotationProcessor(size, newSize, angle, padColor);
    }

    /// <summary>
    /// Brings an angle into the range from 0 to 360 degrees
    /// </summary>
    public static float NormalizeAngle(float angle)
    {
        // Examples: -30 becomes 330, 725 becomes 5, and exactly 360 becomes 0.
        if (angle < 0f)
        {
            do
            {
                angle += 360f;
            }
            while (angle < 0f);
        }
        else
        {
            while (angle >= 360f)
            {
                angle -= 360f;
            }
        }

        return angle;
    }

    /// <summary>
    /// Transform bitmap with current settings
    /// </summary>
    /// <param name="clipRect">The box</param>
    /// <param name="map">Internal bitmap map</param>
    /// <param name="start">Start point</param>
    /// <param name="end">End point</param>
    public override unsafe void Process(Rectangle clipRect, int[] map, Point start, Point end)
    {
        var calculator = new RowProcessingState();
        calculator.Owner = this;
        calculator.ClipRect = clipRect;
        // The map is read as the clip rectangle's pixels row by row, ClipRect.Width per row; width
        // 100 gives offsets 0, 100, 200 and so on.
        calculator.RowOffsets = GetRowOffsets(calculator.ClipRect.Width, calculator.ClipRect.Height);

        // With a fill image set, pixels go through WritePixelFromImage instead of WritePixel.
        if (GetFillImage() != null)
        {
            calculator.Callback = new PixelCallback(WritePixelFromImage);
        }
        else
        {
            calculator.Callback = new PixelCallback(WritePixel);
        }

        // Only positions inside both the output image and the rotated clip rectangle's bounding
        // box are visited.
        calculator.Bounds = Rectangle.Intersect(
            new Rectangle(Point.Empty, GetOutputSize()),
            forwardMapper.GetTransformedBounds(calculator.ClipRect));

        // Pinning keeps the raw pointer valid while rows run on other threads; it must not be used
        // after this block.
        using (PinnedArray<int> locker = new PinnedArray<int>(map))
        {
            calculator.SourcePixels = locker.GetPointer();

            // Rows run in parallel; the shared state is only read, and writes go through the
            // callback.
            Parallel.For(calculator.Bounds.Top, calculator.Bounds.Bottom, new Action<int>(calculator.ProcessRow));
        }
    }

    /// <summary>
    /// Folds an angle in 0 to 360 into 0 to 90 with the same bounding box size: 300 gives 60, 120
    /// gives 60, 200 gives 20.
    /// </summary>
    private static float FoldAngle(float angle)
    {
        float result;
        if (angle <= 180f)
        {
            result = angle;
        }
        else
        {
            result = 360f - angle;
        }

        if (result > 90f)
        {
            result = 180f - result;
        }

        return result;
    }

    /// <summary>
    /// Example: 100×50 at 30 degrees gives width round(86.6 + 25) = 112 and height round(50 + 43.3)
    /// = 93.
    /// </summary>
    private static Size GetAdjustedSize(int width, int height, float angle)
    {
        angle = (float)(FoldAngle(angle) * Math.PI / 180d);
        int newHeight = (int)Math.Round(Math.Abs(width * Math.Sin(angle) + height * Math.Cos(angle)));
        return new Size((int)Math.Round(Math.Abs(width * Math.Cos(angle) + height * Math.Sin(angle))), newHeight);
    }

    private static int[] GetRowOffsets(int width, int height)
    {
        int[] offsets = new int[height];
        int offset = 0;
        for (int i = 0; i < offsets.Length; i++)
        {
            offsets[i] = offset;
            offset += width;
        }

        return offsets;
    }

    /// <summary>
    /// Writes the color as 4 bytes at byte offset index × 4; for output width 200, pixel (3, 2)
    /// gives index 403 and offset 1612. The lock keeps each seek and write pair together across
    /// parallel rows.
    /// </summary>
    private void WritePixel(int x, int y, int color)
    {
        Size size = GetOutputSize();
        int index = y * size.Width + x;
        lock (GetOutputStream().SyncRoot())
        {
            GetOutputStream().Seek(index << 2, SeekOrigin.Begin);
            GetOutputStream().Write(BitConverter.GetBytes(color), 0, 4);
        }
    }

    private sealed class InverseMapper : MapperBase
    {
        private readonly double sin;

        private readonly double cos;

        public InverseMapper(Size sourceSize, Size targetSize, double angle) : base(sourceSize, targetSize)
        {
            sin = Math.Sin(-angle);
            cos = Math.Cos(-angle);
        }

        /// <summary>
        /// Works on pixel centres (the ±0.5 terms) and rotates by the negated angle, undoing
        /// ForwardMapper; results round to the nearest source pixel.
        /// </summary>
        public override void MapPoint(int x, int y, out int resultX, out int resultY)
        {
            double dx = x - TargetCenterX + 0.5;
            double dy = y - TargetCenterY + 0.5;
            resultX = (int)Math.Round(cos * dx - sin * dy + SourceCenterX - 0.5);
            resultY = (int)Math.Round(sin * dx + cos * dy + SourceCenterY - 0.5);
        }
    }

    private sealed class ForwardMapper : MapperBase
    {
        private readonly double sin;

        private readonly double cos;

        public ForwardMapper(Size sourceSize, Size targetSize, double angle) : base(sourceSize, targetSize)
        {
            sin = Math.Sin(angle);
            cos = Math.Cos(angle);
        }

        /// <summary>
        /// Rotates about the source centre and shifts to the output centre, without the
        /// pixel-centre offsets used by InverseMapper.
        /// </summary>
        public override void MapPoint(int x, int y, out int resultX, out int resultY)
        {
            double dx = x - SourceCenterX;
            double dy = y - SourceCenterY;
            resultX = (int)Math.Round(cos * dx - sin * dy + TargetCenterX);
            resultY = (int)Math.Round(sin * dx + cos * dy + TargetCenterY);
        }
    }

    /// <summary>
    /// Per-call state shared by all row tasks; every field is set before Parallel.For starts.
    /// </summary>
    private sealed class RowProcessingState
    {
        public Rectangle Bounds;

        public RotationProcessor Owner;

        public Rectangle ClipRect;

        public PixelCallback Callback;

        public int[] RowOffsets;

        public unsafe int* SourcePixels;

        /// <summary>
        /// Output pixels whose inverse-mapped point falls outside the clip rectangle are not
        /// written.
        /// </summary>
        internal unsafe void ProcessRow(int y)
        {
            for (int x = Bounds.Left; x < Bounds.Right; x++)
            {
                int sourceX, sourceY;
                Owner.inverseMapper.MapPoint(x, y, out sourceX, out sourceY);
                if (ClipRect.Contains(sourceX, sourceY))
                {
                    // The source index is the row offset for sourceY relative to ClipRect.Top plus
                    // sourceX relative to ClipRect.Left.
                    Callback(x, y, SourcePixels[RowOffsets[sourceY - ClipRect.Top] + sourceX - ClipRect.Left]);
                }
            }
        }
    }

    private abstract class MapperBase
    {
        protected readonly double SourceCenterX;

        protected readonly double SourceCenterY;

        protected readonly double TargetCenterX;

        protected readonly double TargetCenterY;

        public abstract void MapPoint(int x, int y, out int resultX, out int resultY);

        /// <summary>
        /// Centres are half of width and height as doubles, so a width of 101 gives 50.5.
        /// </summary>
        protected MapperBase(Size sourceSize, Size targetSize)
        {
            SourceCenterX = sourceSize.Width / 2d;
            SourceCenterY = sourceSize.Height / 2d;
            TargetCenterX = targetSize.Width / 2d;
            TargetCenterY = targetSize.Height / 2d;
        }

        /// <summary>
        /// Maps the four corners and takes their minimum and maximum, giving the axis-aligned box
        /// of the rotated rectangle; width and height are maximum minus minimum.
        /// </summary>
        public Rectangle GetTransformedBounds(Rectangle rect)
        {
            int[] xs = new int[4];
            int[] ys = new int[4];
            int x, y;

            MapPoint(rect.Left, rect.Top, out x, out y);
            xs[0] = x;
            ys[0] = y;
            MapPoint(rect.Right, rect.Top, out x, out y);
            xs[1] = x;
            ys[1] = y;
            MapPoint(rect.Right, rect.Bottom, out x, out y);
            xs[2] = x;
            ys[2] = y;
            MapPoint(rect.Left, rect.Bottom, out x, out y);
            xs[3] = x;
            ys[3] = y;

            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            for (int i = 0; i < 4; i++)
            {
                if (minX > xs[i])
                {
                    minX = xs[i];
                }

                if (minY > ys[i])
                {
                    minY = ys[i];
                }

                if (maxX < xs[i])
                {
                    maxX = xs[i];
                }

                if (maxY < ys[i])
                {
                    maxY = ys[i];
                }
            }

            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }

    /// <summary>
    /// Receives output coordinates and the sampled source color.
    /// </summary>
    private delegate void PixelCallback(int x, int y, int color);
}
