using SelneNo;
using System;

/// <summary>
/// Represents the rotate channel operation.
/// </summary>
internal sealed partial class RotatedRasterSource : SolidFillRasterImage
{
    /// <summary>
    /// The forward transform
    /// </summary>
    private readonly RotationMapper forwardTransform;

    /// <summary>
    /// The backward transform
    /// </summary>
    private readonly RotationMapper backwardTransform;

    /// <summary>
    /// Initializes a new instance of the <see cref="RotatedRasterSource" /> class.
    /// </summary>
    /// <param name="srcSize">Size of the source.</param>
    /// <param name="destSize">Size of the destination.</param>
    /// <param name="angle">The angle.</param>
    /// <param name="layerDataLength">Length of the layer data.</param>
    RotatedRasterSource(Size srcSize, Size destSize, double angle, long layerDataLength)
        : base(destSize, layerDataLength)
    {
        // Degrees are converted to radians once here; both mappers share the same angle with
        // opposite signs.
        double theta = angle * Math.PI / 180;
        forwardTransform = new ForwardMapper(srcSize, destSize, theta);
        backwardTransform = new InverseMapper(srcSize, destSize, theta);
    }

    /// <summary>
    /// Creates the rotate channel operation.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="angle">The angle.</param>
    /// <param name="shouldResize">if set to <c>true</c> [should resize].</param>
    /// <param name="layerDataLength">Length of the layer data.</param>
    /// <returns>Creates a new instance of RotatedRasterSource class.</returns>
    public static RotatedRasterSource Create(int width, int height, float angle, bool shouldResize, long layerDataLength)
    {
        var srcSize = new Size(width, height);
        if (shouldResize)
        {
            // calculate the new size of the rotate image
            var destSize = CalculateRotatedSize(width, height, NormalizeAngle(angle % 360));
            return new RotatedRasterSource(srcSize, destSize, angle, layerDataLength);
        }
        return new RotatedRasterSource(srcSize, srcSize, angle, layerDataLength);
    }

    /// <summary>
    /// Fits the angle in the range of [0, 360)
    /// </summary>
    /// <param name="angle">The input angle</param>
    /// <returns>The angle in the range of [0, 360)</returns>
    public static float NormalizeAngle(float angle)
    {
        // A loop rather than a modulo keeps exact float steps; for example, -30 becomes 330 and
        // 725 becomes 5. A huge magnitude makes this loop many times.
        if (angle < 0)
        {
            do
            {
                angle += 360;
            } while (angle < 0f);
        }
        else
        {
            while (angle >= 360)
            {
                angle -= 360;
            }
        }

        return angle;
    }

    /// <summary>
    /// Processes one layer with the <see cref="RotatedRasterSource" /> operation.
    /// </summary>
    /// <param name="bounds">The layer bounds.</param>
    /// <param name="pixels">The layer channel pixels.</param>
    /// <param name="centerPoint">The rotation center of the source image.</param>
    /// <param name="centerPointInDestImage">The rotation center of the destination image</param>
    public override void Process(Rectangle bounds, int[] pixels, Point centerPoint, Point centerPointInDestImage)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Processes one layer with the <see cref="RotatedRasterSource" /> operation.
    /// </summary>
    /// <param name="bounds">The layer bounds.</param>
    /// <param name="pixels">The layer channel pixels.</param>
    /// <param name="centerPoint">The rotation center of the source image.</param>
    /// <param name="centerPointInDestImage">The rotation center of the destination image</param>
    public override void Process64(Rectangle bounds, Int64[] pixels, Point centerPoint, Point centerPointInDestImage)
    {
        RowContext builder = new RowContext();
        builder.owner = this;
        builder.sourceRect = bounds;
        builder.sourcePixels = pixels;
        builder.rowOffsets = CreateLineIndexes(builder.sourceRect.Width, builder.sourceRect.Height);

        // With a pixel array present, values go into memory; otherwise each value is written to
        // the pixel stream under a lock.
        if (GetPixelArray() != null)
        {
            builder.pixelWriter = SetChannelPixel64;
        }
        else
        {
            builder.pixelWriter = SetChannelPixel;
        }

        // the destination area covered by the rotated source is iterated and mapped back to the source image
        Rectangle destRectangle = Rectangle.Intersect(new Rectangle(Point.Empty, GetSize2()), forwardTransform.GetBounds(builder.sourceRect));
        builder.sourceTop = builder.sourceRect.Top;
        builder.sourceLeft = builder.sourceRect.Left;
        builder.startX = destRectangle.Left;
        builder.endX = destRectangle.Right;

        // Each destination row is written by one call, so rows can run in parallel without two
        // calls writing the same pixel.
        ParallelRunner.ParallelForRange(destRectangle.Top, destRectangle.Bottom, new Action1<int>(builder.WriteRow));
    }

    /// <summary>
    /// Folds the angle into the range of [0, 90] for the size calculation.
    /// </summary>
    /// <param name="inputAngle">The input angle.</param>
    /// <returns>System.Single.</returns>
    private static float FoldAngle(float inputAngle)
    {
        float angle;

        // This assumes a normalized angle in [0, 360]; for example, 300 folds to 60 and 135 folds
        // to 45.
        if (inputAngle <= 180)
        {
            angle = inputAngle;
        }
        else
        {
            angle = 360 - inputAngle;
        }

        // After this block, the angle is in the range of [0, 90]
        if (angle > 90)
        {
            angle = 180 - angle;
        }

        return angle;
    }

    /// <summary>
    /// Calculates the size of the rotated image.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="angle">The angle.</param>
    /// <returns>Size.</returns>
    private static Size CalculateRotatedSize(int width, int height, float angle)
    {
        // Folding is needed because the sin/cos sums only give the bounding box for angles in [0,
        // 90]; the box at 120 degrees is the same as at 60.
        angle = FoldAngle(angle);
        float radians = (float)(angle * Math.PI / 180);
        // Bounding box of a rotated rectangle; for example, a 100x50 image at 30 degrees gives
        // width 100*0.866+50*0.5 = 111.6, rounded to 112, and height 100*0.5+50*0.866 = 93.3,
        // rounded to 93.
        int newHeight = (int)Math.Round(Math.Abs(width * Math.Sin(radians) + height * Math.Cos(radians)));
        int newWidth = (int)Math.Round(Math.Abs(width * Math.Cos(radians) + height * Math.Sin(radians)));
        return new Size(newWidth, newHeight);
    }

    /// <summary>
    /// Creates the line indexes.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns>int[].</returns>
    private static int[] CreateLineIndexes(int width, int height)
    {
        int[] indexes = new int[height];
        int currentIndex = 0;
        for (int index = 0; index < indexes.Length; index++)
        {
            indexes[index] = currentIndex;
            currentIndex += width;
        }

        return indexes;
    }

    /// <summary>
    /// Sets the channel pixel.
    /// </summary>
    /// <param name="newX">The x.</param>
    /// <param name="newY">The y.</param>
    /// <param name="value">The dest pixel value.</param>
    private void SetChannelPixel(int newX, int newY, long value)
    {
        Size destSize = GetSize2();
        int newPos = newY * destSize.Width + newX;
        // Seek and Write are two separate steps on a shared stream, so the lock keeps parallel
        // rows from moving the position between them.
        lock (GetPixelStream())
        {
            // Each pixel takes 8 bytes, so the byte offset is the pixel index shifted left by 3;
            // for example, pixel 10 starts at byte 80.
            GetPixelStream().Seek(newPos << 3, SeekOrigin.Begin);
            GetPixelStream().Write(BitConverter.GetBytes(value), 0, 8);
        }
    }

    /// <summary>
    /// A delegation which processes each source pixel value.
    /// </summary>
    /// <param name="x">The coordinate in the horizontal direction.</param>
    /// <param name="y">The coordinate in the vertical direction.</param>
    /// <param name="value">The source pixel value.</param>
    private delegate void PixelWriter(int x, int y, Int64 value);

    private sealed class RowContext
    {
        public int startX;
        public RotatedRasterSource owner;
        public int sourceLeft;
        public Rectangle sourceRect;
        public PixelWriter pixelWriter;
        public Int64[] sourcePixels;
        public int[] rowOffsets;
        public int sourceTop;
        /// <summary>
        /// The backward mapper takes a destination pixel to a source pixel, so every destination
        /// pixel in the range gets at most one value and no holes appear between mapped pixels.
        /// </summary>
        public int endX;

        internal void WriteRow(int destY)
        {
            for (int x = startX; x < endX; x++)
            {
                int newX;
                int newY;
                owner.backwardTransform.MapPoint(x, destY, out newX, out newY);
                // Mapped points outside the layer bounds are skipped, which leaves the corners of
                // the enlarged canvas unwritten.
                if (sourceRect.Contains(newX, newY))
                {
                    // rowOffsets[r] is r * width, so the index is the row start plus the column,
                    // both relative to the layer's top-left corner.
                    pixelWriter(x, destY, sourcePixels[rowOffsets[newY - sourceTop] + newX - sourceLeft]);
                }
            }
        }
    }

    /// <summary>
    /// The inverse transform class
    /// </summary>
    private sealed class InverseMapper : RotationMapper
    {
        private readonly double sin;
        private readonly double cos;

        /// <summary>
        /// Initializes a new instance of the <see cref="InverseMapper" /> class.
        /// </summary>
        /// <param name="srcSize">Size of the source image.</param>
        /// <param name="destSize">Size of the destination image.</param>
        /// <param name="radAngle">The rotate angle in radian system.</param>
        public InverseMapper(Size srcSize, Size destSize, double radAngle)
            : base(srcSize, destSize)
        {
            // The negated angle makes this the exact inverse of ForwardMapper, up to rounding.
            sin = Math.Sin(-radAngle);
            cos = Math.Cos(-radAngle);
        }

        /// <summary>
        /// Calculates the coordinate in the source image according to the coordinate in the destination image.
        /// </summary>
        /// <param name="x">The x-coordinate in the destination image.</param>
        /// <param name="y">The y-coordinate in the destination image.</param>
        /// <param name="newX">The x-coordinate in the source image.</param>
        /// <param name="newY">The y-coordinate in the source image.</param>
        public override void MapPoint(int x, int y, out int newX, out int newY)
        {
            // the pixel centers lie half a pixel to the right bottom of the pixel coordinates
            double leftX = x - destCenterX + 0.5;
            double leftY = y - destCenterY + 0.5;

            newX = (int)Math.Round((cos * leftX) - (sin * leftY) + sourceCenterX - 0.5);
            newY = (int)Math.Round((sin * leftX) + (cos * leftY) + sourceCenterY - 0.5);
        }
    }

    /// <summary>
    /// The forward transform class
    /// </summary>
    private sealed class ForwardMapper : RotationMapper
    {
        private readonly double sin;
        private readonly double cos;

        /// <summary>
        /// Initializes a new instance of the <see cref="ForwardMapper" /> class.
        /// </summary>
        /// <param name="srcSize">Size of the source image.</param>
        /// <param name="destSize">Size of the destination image.</param>
        /// <param name="radAngle">The rotate angle in radian system.</param>
        public ForwardMapper(Size srcSize, Size destSize, double radAngle)
            : base(srcSize, destSize)
        {
            sin = Math.Sin(radAngle);
            cos = Math.Cos(radAngle);
        }

        /// <summary>
        /// Calculates the coordinate in the destination image according to the coordinate in the source image.
        /// </summary>
        /// <param name="x">The x-coordinate in the source image.</param>
        /// <param name="y">The y-coordinate in the source image.</param>
        /// <param name="newX">The x-coordinate in the destination image.</param>
        /// <param name="newY">The y-coordinate in the destination image.</param>
        public override void MapPoint(int x, int y, out int newX, out int newY)
        {
            // Here the corners are mapped as plain coordinates, with no half-pixel shift;
            // GetBounds only needs the extent.
            double leftX = x - sourceCenterX;
            double leftY = y - sourceCenterY;

            newX = (int)Math.Round((cos * leftX) - (sin * leftY) + destCenterX);
            newY = (int)Math.Round((sin * leftX) + (cos * leftY) + destCenterY);
        }
    }

    /// <summary>
    /// The transform class
    /// </summary>
    private abstract class RotationMapper
    {
        /// <summary>
        /// The source image half width
        /// </summary>
        protected readonly double sourceCenterX;

        /// <summary>
        /// The source image half height
        /// </summary>
        protected readonly double sourceCenterY;

        /// <summary>
        /// The destination image half width
        /// </summary>
        protected readonly double destCenterX;

        /// <summary>
        /// The destination image half height
        /// </summary>
        protected readonly double destCenterY;

        /// <summary>
        /// Maps a coordinate from one image to the other.
        /// </summary>
        /// <param name="x">The input x-coordinate.</param>
        /// <param name="y">The input y-coordinate.</param>
        /// <param name="newX">The mapped x-coordinate.</param>
        /// <param name="newY">The mapped y-coordinate.</param>
        public abstract void MapPoint(int x, int y, out int newX, out int newY);

        protected RotationMapper(Size srcSize, Size destSize)
        {
            // Centers are in doubles so that odd sizes keep the half pixel; for example, width 5
            // gives 2.5.
            sourceCenterX = srcSize.Width / 2D;
            sourceCenterY = srcSize.Height / 2D;
            destCenterX = destSize.Width / 2D;
            destCenterY = destSize.Height / 2D;
        }

        /// <summary>
        /// Calculates the bounds of the mapped corners of the given rectangle.
        /// </summary>
        /// <param name="srcBounds">The source image bounds.</param>
        /// <returns>The destination image bounds.</returns>
        public Rectangle GetBounds(Rectangle srcBounds)
        {
            int i, h, v;
            int[] hs = new int[4];
            int[] vs = new int[4];

            // calculates the rotate result of the four corners
            MapPoint(srcBounds.Left, srcBounds.Top, out h, out v);
            hs[0] = h; vs[0] = v;
            MapPoint(srcBounds.Right, srcBounds.Top, out h, out v);
            hs[1] = h; vs[1] = v;
            MapPoint(srcBounds.Right, srcBounds.Bottom, out h, out v);
            hs[2] = h; vs[2] = v;
            MapPoint(srcBounds.Left, srcBounds.Bottom, out h, out v);
            hs[3] = h; vs[3] = v;

            // calculates the bounds of the rotate result
            int minH = int.MaxValue;
            int minV = int.MaxValue;
            int maxH = int.MinValue;
            int maxV = int.MinValue;
            for (i = 0; i < 4; i++)
            {
                if (minH > hs[i]) minH = hs[i];
                if (minV > vs[i]) minV = vs[i];
                if (maxH < hs[i]) maxH = hs[i];
                if (maxV < vs[i]) maxV = vs[i];
            }
            // Taking the min and max over all four corners gives the box for any angle, since
            // which corner is extreme changes by quadrant.
            return new Rectangle(minH, minV, maxH - minH, maxV - minV);
        }
    }
}
