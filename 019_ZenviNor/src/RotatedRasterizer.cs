/*
 * Rotates a raster by an angle in degrees into a target buffer that either keeps the source size
 * or grows to the rotated bounding size. FillRegion walks the target pixels covered by a source
 * block's rotated bounding box. It pulls each pixel back through the inverse mapping and copies it
 * when it lands inside the block. Both mappers rotate about the centers of source and target.
 * Pixels go to the in-memory buffer, or when there is none, to the backing stream as 4-byte
 * values.
 */
using System;
internal sealed partial class RotatedRasterizer : CachedRasterBuffer {
    private readonly RotatedRasterizer.PointMapper forwardMapper;
    private readonly RotatedRasterizer.PointMapper inverseMapper;
    /// <summary>
    /// Degrees are converted to radians once here. The inverse mapper negates the angle so that it
    /// undoes the forward rotation.
    /// </summary>
    private RotatedRasterizer(ZenviNor.Size sourceSize, ZenviNor.Size targetSize, double angle, int bufferSize) : base(targetSize, bufferSize) {
        double radians = angle * 3.141592653589793 / 180d;
        forwardMapper = new RotatedRasterizer.ForwardPointMapper(sourceSize, targetSize, radians);
        inverseMapper = new RotatedRasterizer.InversePointMapper(sourceSize, targetSize, radians);
    }
    /// <summary>
    /// With resizeToFit the target grows to the rotated bounding size; otherwise corners that
    /// rotate outside the original size fall outside the target and are not written.
    /// </summary>
    public static RotatedRasterizer CreateRotated(int width, int height, float angle, bool resizeToFit, int bufferSize) {
        ZenviNor.Size sourceSize = new ZenviNor.Size(width, height);
        if (resizeToFit) {
            ZenviNor.Size targetSize = GetRotatedSize(width, height, angle);
            return new RotatedRasterizer(sourceSize, targetSize, angle, bufferSize);
        }
        return new RotatedRasterizer(sourceSize, sourceSize, angle, bufferSize);
    }
    /// <summary>
    /// Brings any angle into [0, 360) by adding or subtracting whole turns. Example: -450 becomes
    /// 270 and 725 becomes 5.
    /// </summary>
    public static float NormalizeAngle(float angle) {
        if (angle < 0f) {
            do {
                angle += 360f;
            } while (angle < 0f);
        } else {
            while (angle >= 360f) {
                angle -= 360f;
            }
        }
        return angle;
    }
    /// <summary>
    /// pixels holds the block row by row with rectangle.Width entries per row, and rowOffsets gives
    /// the start of each row. Only target pixels inside both the target size and the block's
    /// rotated bounding box are visited. Each visited pixel is written at most once, and only when
    /// its inverse-mapped position falls inside rectangle.
    /// </summary>
    public override void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        int y, x;
        RotatedRasterizer.PixelWriter writer;
        int[] rowOffsets = GetRowOffsets(rectangle.Width, rectangle.Height);
        if (GetPixels() != null) {
            writer = new RotatedRasterizer.PixelWriter(SetPixel);
        } else {
            // The pixel's linear index shifted left by 2 is its byte position, so each pixel is a
            // 4-byte color in row order. BitConverter writes it in the machine's byte order.
            writer = new RotatedRasterizer.PixelWriter((int pixelX, int pixelY, int color) => {
                int offset = pixelY * GetSize().Width + pixelX;
                GetStream().Seek(offset << 2, ZenviNor.SeekOrigin.Begin);
                GetStream().Write(System.BitConverter.GetBytes(color), 0, 4);
            });
        }
        int sourceX, sourceY;
        ZenviNor.Rectangle targetBounds = ZenviNor.Rectangle.Intersect(new ZenviNor.Rectangle(ZenviNor.Point.Empty, GetSize()), forwardMapper.GetBoundingBox(rectangle));
        for (y = targetBounds.Top; y < targetBounds.Bottom; y++) {
            for (x = targetBounds.Left; x < targetBounds.Right; x++) {
                inverseMapper.MapPoint(x, y, out sourceX, out sourceY);
                if (rectangle.Contains(sourceX, sourceY)) {
                    writer.Invoke(x, y, pixels[rowOffsets[sourceY - rectangle.Top] + sourceX - rectangle.Left]);
                }
            }
        }
    }
    /// <summary>
    /// Folds an angle in [0, 360] to the matching acute angle in [0, 90] for size math. Example:
    /// 200 gives 160 and then 20, while 300 gives 60.
    /// </summary>
    private static float GetAcuteAngle(float angle) {
        float result;
        if (angle <= 180f) {
            result = angle;
        } else {
            result = 360f - angle;
        }
        if (result > 90f) {
            result = 180f - result;
        }
        return result;
    }
    /// <summary>
    /// The bounding size of a rotated rectangle: width is w·cos + h·sin and height is w·sin +
    /// h·cos, each rounded. Example: 100 by 50 at 90 degrees gives 50 by 100, and at 45 degrees
    /// both sides are about 106.
    /// </summary>
    private static ZenviNor.Size GetRotatedSize(int width, int height, float angle) {
        angle = (float)(GetAcuteAngle(angle) * 3.141592653589793 / 180d);
        int rotatedHeight = (int)System.Math.Round(System.Math.Abs(width * System.Math.Sin((double)angle) + height * System.Math.Cos((double)angle)));
        return new ZenviNor.Size((int)System.Math.Round(System.Math.Abs(width * System.Math.Cos((double)angle) + height * System.Math.Sin((double)angle))), rotatedHeight);
    }
    /// <summary>
    /// Row start offsets into a row-major array; width 3 and height 3 give 0, 3, 6.
    /// </summary>
    private static int[] GetRowOffsets(int width, int height) {
        int[] offsets = new int[height];
        int offset = 0;
        for (int index = 0; index < offsets.Length; index++) {
            offsets[index] = offset;
            offset += width;
        }
        return offsets;
    }
    /// <summary>
    /// MapPoint measures a point from one center and places it relative to the other, so rotation
    /// happens about the image centers.
    /// </summary>
    private abstract class PointMapper {
        protected readonly double SourceCenterX;
        protected readonly double SourceCenterY;
        protected readonly double TargetCenterX;
        protected readonly double TargetCenterY;
        public abstract void MapPoint(int x, int y, out int mappedX, out int mappedY);
        protected PointMapper(ZenviNor.Size sourceSize, ZenviNor.Size targetSize) {
            SourceCenterX = sourceSize.Width / 2d;
            SourceCenterY = sourceSize.Height / 2d;
            TargetCenterX = targetSize.Width / 2d;
            TargetCenterY = targetSize.Height / 2d;
        }
        /// <summary>
        /// Maps the four corners and returns their axis-aligned bounding box. Right and Bottom are
        /// mapped as given, so the box can reach one pixel past the last pixel; FillRegion clips it
        /// to the target size.
        /// </summary>
        public ZenviNor.Rectangle GetBoundingBox(ZenviNor.Rectangle rectangle) {
            int[] xs = new int[4];
            int[] ys = new int[4];
            int index;
            int left, top, x, y;
            MapPoint(rectangle.Left, rectangle.Top, out x, out y);
            xs[0] = x;
            ys[0] = y;
            MapPoint(rectangle.Right, rectangle.Top, out x, out y);
            xs[1] = x;
            ys[1] = y;
            MapPoint(rectangle.Right, rectangle.Bottom, out x, out y);
            xs[2] = x;
            ys[2] = y;
            MapPoint(rectangle.Left, rectangle.Bottom, out x, out y);
            xs[3] = x;
            ys[3] = y;
            left = int.MaxValue;
            top = int.MaxValue;
            int right = int.MinValue;
            int bottom = int.MinValue;
            for (index = 0; index < 4; index++) {
                if (left > xs[index]) {
                    left = xs[index];
                }
                if (top > ys[index]) {
                    top = ys[index];
                }
                if (right < xs[index]) {
                    right = xs[index];
                }
                if (bottom < ys[index]) {
                    bottom = ys[index];
                }
            }
            return new ZenviNor.Rectangle(left, top, right - left, bottom - top);
        }
    }
    private sealed class ForwardPointMapper : RotatedRasterizer.PointMapper {
        private readonly double sin;
        private readonly double cos;
        public ForwardPointMapper(ZenviNor.Size sourceSize, ZenviNor.Size targetSize, double angle) : base(sourceSize, targetSize) {
            sin = System.Math.Sin(angle);
            cos = System.Math.Cos(angle);
        }
        /// <summary>
        /// Example: at 90 degrees with both sizes 10 by 10, point (10, 5) has dx 5 and dy 0, so it
        /// maps to (5, 10).
        /// </summary>
        public override void MapPoint(int x, int y, out int mappedX, out int mappedY) {
            double dx = x - SourceCenterX;
            double dy = y - SourceCenterY;
            mappedX = (int)System.Math.Round(cos * dx - sin * dy + TargetCenterX);
            mappedY = (int)System.Math.Round(sin * dx + cos * dy + TargetCenterY);
        }
    }
    private sealed class InversePointMapper : RotatedRasterizer.PointMapper {
        private readonly double sin;
        private readonly double cos;
        public InversePointMapper(ZenviNor.Size sourceSize, ZenviNor.Size targetSize, double angle) : base(sourceSize, targetSize) {
            sin = System.Math.Sin(-angle);
            cos = System.Math.Cos(-angle);
        }
        /// <summary>
        /// Adding 0.5 before rotating and removing it afterwards makes the mapping work on pixel
        /// centers rather than corners, using the negated angle.
        /// </summary>
        public override void MapPoint(int x, int y, out int mappedX, out int mappedY) {
            double dx = x - TargetCenterX + 0.5;
            double dy = y - TargetCenterY + 0.5;
            mappedX = (int)System.Math.Round(cos * dx - sin * dy + SourceCenterX - 0.5);
            mappedY = (int)System.Math.Round(sin * dx + cos * dy + SourceCenterY - 0.5);
        }
    }
    /// <summary>
    /// Writes one target pixel. It is bound either to SetPixel or to the stream writer in
    /// FillRegion.
    /// </summary>
    private delegate void PixelWriter(int x, int y, int color);
}
