/*
 * Rotates a source rectangle of 32-bit pixels into this buffer by inverse mapping. Create fixes
 * the destination size, either the source size or the rotated bounding size, and the mappers turn
 * about the centers of both sizes. Process clips the forward-mapped source area to the buffer. It
 * then visits each destination pixel there, row by row in parallel, asks the inverse mapper for
 * the nearest source pixel, and writes that pixel only if it lies inside the source rectangle.
 * Writes go to the int buffer when one exists, and otherwise to the stream under a lock.
 */
using System;
using System.Diagnostics;
using SelneNo;

// This file contains the geometric transformation support classes for image manipulation.
internal sealed partial class RotatedImageProcessor2 : Argb32PixelBuffer
{
    private readonly RotationMapperBase forwardMapper;
    private readonly RotationMapperBase inverseMapper;

    /// <summary>
    /// Degrees become radians once here, and the inverse mapper negates the angle itself, so both
    /// mappers describe the same rotation.
    /// </summary>
    private RotatedImageProcessor2(Size source, Size newSize, double degreeAngle, int background)
        : base(newSize, background)
    {
        var angle = degreeAngle * Math.PI / 180;
        this.forwardMapper = new ForwardRotationMapper(source, newSize, angle);
        this.inverseMapper = new InverseRotationMapper(source, newSize, angle);
    }

    /// <summary>
    /// Only the size computation uses the normalized angle. The constructor receives the raw angle,
    /// which has the same sine and cosine. At 90 degrees with shouldResize set, a 100x50 image gets
    /// a 50x100 destination.
    /// </summary>
    public static RotatedImageProcessor2 Create(int width, int height, float angle, bool shouldResize, int background)
    {
        var source = new Size(width, height);

        if (shouldResize)
        {
            var newSize = GetRotatedSize(width, height, NormalizeAngle(angle));
            return new RotatedImageProcessor2(source, newSize, angle, background);
        }

        return new RotatedImageProcessor2(source, source, angle, background);
    }

    /// <summary>
    /// Brings the angle into [0, 360) by whole turns, so -30 becomes 330 and 725 becomes 5.
    /// </summary>
    public static float NormalizeAngle(float angle)
    {
        if (angle < 0)
        {
            do
            {
                angle = angle + 360;
            }
            while (angle < 0);
        }
        else
        {
            while (angle >= 360)
            {
                angle = angle - 360;
            }
        }

        return angle;
    }

    /// <summary>
    /// targetColumn holds the source rectangle's pixels row by row, column.Width per row. The array
    /// is pinned only inside the fixed block, so the row loop has to finish before that block
    /// exits.
    /// </summary>
    public unsafe override void Process(Rectangle column, int[] targetColumn, Point baseLine, Point strokePoint)
    {
        var c = new RotationRenderContext();
        c.owner = this;
        c.sourceRect = column;

        c.rowOffsets = BuildRowOffsets(c.sourceRect.Width, c.sourceRect.Height);
        if (this.GetIntBuffer() != null)
        {
            c.writer = new PixelWriteAction(this.djid);
        }
        else
        {
            c.writer = new PixelWriteAction(this.WriteToStream);
        }

        // Only destination pixels inside both the buffer bounds and the forward-mapped box of the
        // source rectangle are visited.
        c.clipRect = Rectangle.Intersect(new Rectangle(Point.Empty, this.GetSize()), this.forwardMapper.GetBoundingBox(c.sourceRect));

        fixed (int* columnPtrLocal = targetColumn)
        {
            c.pixels = columnPtrLocal;
            ParallelRunner.ParallelForRange(c.clipRect.Top, c.clipRect.Bottom, c.WriteRow);
        }
    }

    /// <summary>
    /// Maps an angle in [0, 360) to [0, 90] with the same absolute sine and cosine, which is all
    /// the bounding size depends on. For example, 200 becomes 160 and then 20, and 135 becomes 45.
    /// </summary>
    private static float FoldAngle(float angle)
    {
        float result;
        if (angle <= 180)
        {
            result = angle;
        }
        else
        {
            result = 360 - angle;
        }

        if (result > 90)
        {
            result = 180 - result;
        }

        return result;
    }

    // calculate the minimum necessary dimensions for the bounding box for the rotated image
    private static Size GetRotatedSize(int width, int height, float angle)
    {
        angle = FoldAngle(angle);
        angle = (float)(angle * Math.PI / 180d);

        // For 100x50 at 30 degrees, the width is 100·0.866 + 50·0.5 ≈ 111.6, rounded to 112, and
        // the height is 100·0.5 + 50·0.866 ≈ 93.3, rounded to 93.
        var height2 = (int)Math.Round(Math.Abs(width * Math.Sin(angle) + height * Math.Cos(angle)));
        return new Size((int)Math.Round(Math.Abs(width * Math.Cos(angle) + height * Math.Sin(angle))), height2);
    }

    /// <summary>
    /// Gives the start offset of each source row in the flat pixel array, so width 4 and height 3
    /// give [0, 4, 8].
    /// </summary>
    private static int[] BuildRowOffsets(int width, int height)
    {
        var column = new int[height];
        var x = 0;
        for (var index = 0; index < column.Length; index++)
        {
            column[index] = x;
            x += width;
        }

        return column;
    }

    /// <summary>
    /// offset is the destination column and i the row, so the byte position is (row · width +
    /// column) · 4. Seek and Write share one stream position, and the lock keeps parallel rows from
    /// interleaving them.
    /// </summary>
    private void WriteToStream(int offset, int i, int pixel)
    {
        var p = i;
        var source = this.GetSize();
        var index = p * source.Width + offset;
        lock (this.GetStreamBuffer().SyncRoot())
        {
            this.GetStreamBuffer().Seek(index * 4, global::SelneNo.SeekOrigin.Begin);
            this.GetStreamBuffer().Write(global::System.BitConverter.GetBytes(pixel), 0, 4);
        }
    }

    /// <summary>
    /// Maps a destination pixel back to a source pixel by rotating by the negated angle about the
    /// two centers, with the 0.5 shifts working on pixel centers. With 4x4 sizes at 90 degrees,
    /// destination (0, 0) reads source (0, 3).
    /// </summary>
    private sealed class InverseRotationMapper : RotationMapperBase
    {
        private readonly double sinAngle;
        private readonly double cosAngle;

        public InverseRotationMapper(Size source, Size destination, double radianAngle) : base(source, destination)
        {
            sinAngle = Math.Sin(-radianAngle);
            cosAngle = Math.Cos(-radianAngle);
        }

        public override void MapPoint(int x, int y, out int newX, out int newY)
        {
            var newXcoeff = x - destinationCenterX + 0.5;
            var newYcoeff = y - destinationCenterY + 0.5;
            newX = (int)Math.Round(cosAngle * newXcoeff - sinAngle * newYcoeff + sourceCenterX - 0.5);
            newY = (int)Math.Round(sinAngle * newXcoeff + cosAngle * newYcoeff + sourceCenterY - 0.5);
        }
    }

    /// <summary>
    /// Maps source coordinates forward without half-pixel shifts. Process uses it only through
    /// GetBoundingBox, to find the destination area.
    /// </summary>
    private sealed class ForwardRotationMapper : RotationMapperBase
    {
        private readonly double sinAngle;
        private readonly double cosAngle;

        public ForwardRotationMapper(Size source, Size destination, double radianAngle) : base(source, destination)
        {
            sinAngle = Math.Sin(radianAngle);
            cosAngle = Math.Cos(radianAngle);
        }

        /// <summary>
        /// Gets the new pixel location for a matching origin pixel
        /// </summary>
        /// <param name="x">X position of the original pixel</param>
        /// <param name="y">Y position of the original pixel</param>
        /// <param name="newX">X position of the new pixel</param>
        /// <param name="newY">Y position of the new pixel</param>
        public override void MapPoint(int x, int y, out int newX, out int newY)
        {
            var newXcoeff = x - sourceCenterX;
            var newYcoeff = y - sourceCenterY;
            newX = (int)Math.Round(cosAngle * newXcoeff - sinAngle * newYcoeff + destinationCenterX);
            newY = (int)Math.Round(sinAngle * newXcoeff + cosAngle * newYcoeff + destinationCenterY);
        }
    }

    /// <summary>
    /// Centers are halves of the sizes computed in double, so an odd width of 5 gives a center of
    /// 2.5.
    /// </summary>
    private abstract class RotationMapperBase
    {
        protected readonly double sourceCenterX;
        protected readonly double sourceCenterY;
        protected readonly double destinationCenterX;
        protected readonly double destinationCenterY;

        /// <summary>
        /// Gets the new pixel location for a matching origin pixel
        /// </summary>
        /// <param name="x">X position of the original pixel</param>
        /// <param name="y">Y position of the original pixel</param>
        /// <param name="newX">X position of the new pixel</param>
        /// <param name="newY">Y position of the new pixel</param>
        public abstract void MapPoint(int x, int y, out int newX, out int newY);

        protected RotationMapperBase(Size source, Size destination)
        {
            this.sourceCenterX = source.Width / (double)2;
            this.sourceCenterY = source.Height / (double)2;
            this.destinationCenterX = destination.Width / (double)2;
            this.destinationCenterY = destination.Height / (double)2;
        }

        /// <summary>
        /// Maps the four corners, using Right and Bottom, which lie one past the last pixel, and
        /// returns the smallest rectangle holding them. For a 100x50 source turned 90 degrees into
        /// 50x100, the corners land at (50,0), (50,100), (0,100) and (0,0), giving (0, 0, 50, 100).
        /// </summary>
        public Rectangle GetBoundingBox(Rectangle column)
        {
            var num = 0;
            var target = new int[4];
            var target1 = new int[4];
            int newX;
            int newY;
            this.MapPoint(column.Left, column.Top, out newX, out newY);
            target[0] = newX;
            target1[0] = newY;
            this.MapPoint(column.Right, column.Top, out newX, out newY);
            target[1] = newX;
            target1[1] = newY;
            this.MapPoint(column.Right, column.Bottom, out newX, out newY);
            target[2] = newX;
            target1[2] = newY;
            this.MapPoint(column.Left, column.Bottom, out newX, out newY);
            target[3] = newX;
            target1[3] = newY;
            var num2 = int.MaxValue;
            var num3 = int.MaxValue;
            var num4 = int.MinValue;
            var num5 = int.MinValue;
            for (num = 0; num < 4; num++)
            {
                if (num2 > target[num])
                {
                    num2 = target[num];
                }

                if (num3 > target1[num])
                {
                    num3 = target1[num];
                }

                if (num4 < target[num])
                {
                    num4 = target[num];
                }

                if (num5 < target1[num])
                {
                    num5 = target1[num];
                }
            }

            return new Rectangle(num2, num3, num4 - num2, num5 - num3);
        }
    }

    private delegate void PixelWriteAction(int offset, int i, int pixel);

    /// <summary>
    /// Per-call state that every parallel row callback reads, and WriteRow never changes it.
    /// </summary>
    private sealed class RotationRenderContext
    {
        public Rectangle clipRect;

        public RotatedImageProcessor2 owner;

        public Rectangle sourceRect;

        public PixelWriteAction writer;

        public int[] rowOffsets;

        public unsafe int* pixels;

        internal unsafe void WriteRow(int i)
        {
            for (var j = this.clipRect.Left; j < this.clipRect.Right; j++)
            {
                int newX;
                int newY;
                this.owner.inverseMapper.MapPoint(j, i, out newX, out newY);
                // The Contains check keeps the pointer index inside the source rectangle. For a
                // source at (10, 20) with width 100, pixel (15, 22) is read at 200 + 15 - 10 =
                // 205.
                if (this.sourceRect.Contains(newX, newY))
                {
                    this.writer(j, i, this.pixels[(this.rowOffsets[newY - this.sourceRect.Top] + newX) - this.sourceRect.Left]);
                }
            }
        }
    }
}
