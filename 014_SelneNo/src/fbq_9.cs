/*
 * Serves ARGB32 pixels for an area whose bounds rectangle is filled from a source image and whose
 * surroundings come from an optional second image, either copying the source or blending it per
 * request. Requests use outer coordinates; pieces inside bounds are shifted into the source's
 * local coordinates by ToLocal and shifted back for the caller by OffsetPixelLoader, while pieces
 * outside bounds go to LoadOutside. A non-empty mask rectangle sends overlapping pieces down
 * separate paths. QuadrilateralTransform computes rotated, flipped, scaled or angle-rotated
 * corners about a fixed center and stores each result as a backup, leaving the current corners
 * untouched.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Psd.Projective;

internal sealed class ClippedRasterImage : ReadOnlyOwnedBase
{
    private readonly ReadOnlyOwnedBase source;

    private readonly RasterImage image;

    /// <summary>
    /// Given in the caller's coordinates; its top-left corner is the origin of the source's local
    /// coordinates.
    /// </summary>
    private readonly Rectangle bounds;

    /// <summary>
    /// When empty, all mask handling is skipped; when not, pieces that overlap it take a separate
    /// path both inside and outside bounds.
    /// </summary>
    private readonly Rectangle maskArea;

    private readonly BlendOp mode;

    /// <summary>
    /// Used only on the blended path, where it is passed unchanged to ColorKeyBlendLoader.
    /// </summary>
    private readonly int blendValue;

    public ClippedRasterImage(ReadOnlyOwnedBase source, RasterImage image, Rectangle bounds, Rectangle maskArea, BlendOp mode, int blendValue)
    {
        this.source = source;
        this.image = image;
        this.bounds = bounds;
        this.maskArea = maskArea;
        this.mode = mode;
        this.blendValue = blendValue;
    }

    public override RawDataSettings RawDataSettings
    {
        get
        {
            // No raw-data settings are offered, and LoadRawData rejects raw loading, so only
            // ARGB32 loading is served.
            return null;
        }
    }

    public override RasterImage CachedImage
    {
        get
        {
            // Cache reads and writes pass straight through to source, so this wrapper keeps no
            // cache of its own.
            return this.source.CachedImage;
        }

        set
        {
            this.source.CachedImage = value;
        }
    }

    public override void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }

    public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // Caching runs once per call, before either path, and only when image exists and is not
        // cached yet.
        if (this.image != null && !this.image.IsCached)
        {
            this.image.CacheData();
        }

        // Only File and Memory load pixels; any other mode returns without ever calling the
        // loader.
        switch (this.mode)
        {
            case BlendOp.File:
                this.LoadFromSource(rectangle, loader);
                break;
            case BlendOp.Memory:
                this.LoadBlendedArea(rectangle, loader);
                break;
            default:
                break;
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Disposing this object also disposes source, so source must not be used elsewhere after
        // that; image is not disposed here.
        IDisposable disposable = this.source;
        if (disposable != null)
        {
            disposable.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void LoadFromSource(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        Rectangle area = this.bounds;
        // When bounds fully contains the request, one source load covers it and nothing lies
        // outside.
        if (area.Contains(rectangle))
        {
            this.source.LoadPartialArgb32Pixels(this.ToLocal(rectangle), this.WrapLoader(loader));
            return;
        }

        // Otherwise only the overlap with bounds comes from source; an overlap with zero width or
        // height skips the source call.
        Rectangle inside = Rectangle.Intersect(rectangle, this.bounds);
        if (inside.Width > 0 && inside.Height > 0)
        {
            this.source.LoadPartialArgb32Pixels(this.ToLocal(inside), this.WrapLoader(loader));
        }

        // Whatever lies outside bounds goes to LoadOutside, which also covers requests that miss
        // bounds entirely.
        this.LoadOutside(rectangle, loader);
    }

    private void LoadBlendedArea(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // Inside bounds with no mask the whole request is blended.
        if (this.maskArea.IsEmpty && this.bounds.Contains(rectangle))
        {
            this.LoadBlended(rectangle, loader);
            return;
        }

        // Otherwise only the overlap with bounds is blended, with the mask taken out of it.
        Rectangle inside = Rectangle.Intersect(rectangle, this.bounds);
        if (inside.Width > 0 && inside.Height > 0)
        {
            if (this.maskArea.IsEmpty)
            {
                this.LoadBlended(inside, loader);
            }
            else
            {
                // Inside bounds the masked piece is copied straight from source without blending,
                // while each piece of the overlap left after removing the mask is blended.
                Rectangle masked = Rectangle.Intersect(inside, this.maskArea);
                if (masked.Width > 0 && masked.Height > 0)
                {
                    this.source.LoadPartialArgb32Pixels(this.ToLocal(masked), this.WrapLoader(loader));
                }

                foreach (Rectangle part in RectangleMath.SubtractRectangle(inside, this.maskArea))
                {
                    this.LoadBlended(part, loader);
                }
            }
        }

        // Pixels outside bounds take the same LoadOutside path as in File mode.
        this.LoadOutside(rectangle, loader);
    }

    private void LoadOutside(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // With no image, the return comes first, so pixels outside bounds are never sent to the
        // loader.
        if (this.image == null)
        {
            return;
        }

        List<Rectangle> outside = RectangleMath.SubtractRectangle(rectangle, this.bounds);
        if (this.maskArea.IsEmpty)
        {
            foreach (Rectangle part in outside)
            {
                this.image.LoadPartialArgb32Pixels(part, loader);
            }
        }
        else
        {
            foreach (Rectangle part in outside)
            {
                // Any part overlapping the mask has its masked piece sent through an Argb32Buffer,
                // then the parts outside the mask are loaded from image.
                Rectangle masked = Rectangle.Intersect(part, this.maskArea);
                if (masked.Width > 0 && masked.Height > 0)
                {
                    RectangleTiler.ProcessRegion(masked, new Argb32Buffer(loader, this.GetOwner()), null);
                    foreach (Rectangle rest in RectangleMath.SubtractRectangle(part, this.maskArea))
                    {
                        this.image.LoadPartialArgb32Pixels(rest, loader);
                    }
                }
                else
                {
                    this.image.LoadPartialArgb32Pixels(part, loader);
                }
            }
        }
    }

    private void LoadBlended(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        if (this.image == null)
        {
            // With no image to blend against, the area falls back to a plain source copy in local
            // coordinates.
            this.source.LoadPartialArgb32Pixels(this.ToLocal(rectangle), this.WrapLoader(loader));
            return;
        }

        // Blending runs tile by tile over the rectangle; the blend loader receives image, source,
        // bounds.Location, blendValue and the caller's loader, and the tiler's last argument is
        // null.
        RectangleTiler.ProcessRegion(rectangle, new ColorKeyBlendLoader(this.image, this.source, this.bounds.Location, this.blendValue, loader, this.GetOwner()), null);
    }

    private Rectangle ToLocal(Rectangle rectangle)
    {
        // With bounds at (10,20), a request at (15,25,4,4) becomes (5,5,4,4); only the position
        // shifts, never the size.
        return new Rectangle(rectangle.X - this.bounds.Left, rectangle.Y - this.bounds.Top, rectangle.Width, rectangle.Height);
    }

    private IPartialArgb32PixelLoader WrapLoader(IPartialArgb32PixelLoader loader)
    {
        // The wrapper adds the top-left corner of bounds back, so pixels the source loads for
        // local (5,5,4,4) reach the caller as (15,25,4,4).
        return new OffsetPixelLoader(loader, this.bounds.Left, this.bounds.Top);
    }

    /// <summary>
    /// Translates every callback from source-local coordinates back to the caller's by adding a
    /// fixed offset to the rectangle and to the start and end points; the pixel array passes
    /// through unchanged.
    /// </summary>
    private sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly IPartialArgb32PixelLoader inner;

        private readonly Size offset;

        public OffsetPixelLoader(IPartialArgb32PixelLoader inner, int offsetX, int offsetY)
        {
            this.inner = inner;
            this.offset = new Size(offsetX, offsetY);
        }

        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            this.inner.Process(new Rectangle(pixelsRectangle.Location + this.offset, pixelsRectangle.Size), pixels, start + this.offset, end + this.offset);
        }
    }
}

[Label]
internal sealed class QuadrilateralTransform
{
    private readonly double centerX;

    private readonly double centerY;

    /// <summary>
    /// Decides the corner order for every fixed rotate or flip; RotateBy and ResizeScaled do not
    /// read it.
    /// </summary>
    private bool flipped = false;

    /// <summary>
    /// No constructor sets this, so SetCorners must run before any transform reads it.
    /// </summary>
    private Quadrilateral corners;

    /// <summary>
    /// Written only by the transforms, through the private SetBackup.
    /// </summary>
    private Quadrilateral backup;

    public QuadrilateralTransform(double centerX, double centerY)
    {
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public QuadrilateralTransform(double centerX, double centerY, bool flipped)
    {
        this.flipped = flipped;
        this.centerX = centerX;
        this.centerY = centerY;
    }

    public Quadrilateral GetCorners()
    {
        return this.corners;
    }

    public void SetCorners(Quadrilateral value)
    {
        this.corners = value;
    }

    public Quadrilateral GetBackup()
    {
        return this.backup;
    }

    private void SetBackup(Quadrilateral value)
    {
        this.backup = value;
    }

    public bool IsFlipped()
    {
        return this.flipped;
    }

    public void SetFlipped(bool value)
    {
        this.flipped = value;
    }

    public void ApplyRotateFlip(RotateFlipType rotateFlipType)
    {
        // Equivalent pairs share a case; Rotate180FlipX, for example, equals a vertical mirror, so
        // it uses FlipY. Any value not listed throws ImageException.
        switch (rotateFlipType)
        {
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipXY:
                this.Rotate180(this.GetCorners());
                break;
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
                this.FlipY(this.GetCorners());
                break;
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipY:
                this.FlipX(this.GetCorners());
                break;
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipXY:
                this.Rotate270(this.GetCorners());
                break;
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
                this.Rotate90FlipY(this.GetCorners());
                break;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipXY:
                this.Rotate90(this.GetCorners());
                break;
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipY:
                this.Rotate90FlipX(this.GetCorners());
                break;
            default:
                throw new ImageException(StringTable.GetString(1522743190));
        }
    }

    public void ResizeInt(int newWidth, int newHeight, ResizeType resizeType)
    {
        // Resizing to absolute sizes is rejected; scaling goes through ResizeScaled instead.
        throw new NotSupportedException(StringTable.GetString(1522742809));
    }

    public void ResizeScaled(double scaleX, double scaleY, ResizeType resizeType)
    {
        // Scales each corner's offset from the center: with center (10,10) and scale (2,1), a
        // corner at (20,10) becomes (30,10).
        Aspose.FileFormats.Psd.Projective.PointD center = new Aspose.FileFormats.Psd.Projective.PointD(this.centerX, this.centerY);
        Quadrilateral quad = this.GetCorners();
        quad = quad.Subtract(center);
        quad = quad.Multiply(new Aspose.FileFormats.Psd.Projective.PointD(scaleX, scaleY));
        this.SetBackup(quad.Add(center));
    }

    public void RotateBy(float angle, bool resizeProportionally, Color backgroundColor)
    {
        angle = RotatedImageProcessor2.NormalizeAngle(angle);
        // After normalization, an angle below float.Epsilon counts as no rotation, and the method
        // returns with backup unchanged.
        if (angle < float.Epsilon)
        {
            return;
        }

        double radians = AngleConverter.ToRadians(angle);
        // Origin and target are both the center, so each corner turns about it by the angle in
        // radians.
        PointRotation rotation = new PointRotation(new Aspose.FileFormats.Psd.Projective.PointD(this.centerX, this.centerY), radians);
        Quadrilateral quad = this.GetCorners();
        // Corners are fetched again before each rotation and reassembled in left-top, right-top,
        // right-bottom, left-bottom order.
        Aspose.FileFormats.Psd.Projective.PointD leftTop = rotation.RotateAround(quad.GetLeftTop());
        quad = this.GetCorners();
        Aspose.FileFormats.Psd.Projective.PointD rightTop = rotation.RotateAround(quad.GetRightTop());
        quad = this.GetCorners();
        Aspose.FileFormats.Psd.Projective.PointD rightBottom = rotation.RotateAround(quad.GetRightBottom());
        quad = this.GetCorners();
        Aspose.FileFormats.Psd.Projective.PointD leftBottom = rotation.RotateAround(quad.GetLeftBottom());
        this.SetBackup(new Quadrilateral(leftTop, rightTop, rightBottom, leftBottom));
    }

    public void Crop(Rectangle rectangle)
    {
        // Cropping is rejected outright, and the corners stay as they are.
        throw new NotSupportedException(StringTable.GetString(1522743010));
    }

    private void Rotate90(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // When flipped, each rotated corner keeps its slot. Otherwise the slots are shifted so
        // they again name positions: with y growing downward, the Rotate90 point mapping moves
        // left-bottom to the top-left place, so it becomes the new left-top.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(Rotate90(quad.GetLeftTop()), Rotate90(quad.GetRightTop()), Rotate90(quad.GetRightBottom()), Rotate90(quad.GetLeftBottom())) : 
            new Quadrilateral(Rotate90(quad.GetLeftBottom()), Rotate90(quad.GetLeftTop()), Rotate90(quad.GetRightTop()), Rotate90(quad.GetRightBottom())));
    }

    private void Rotate90FlipX(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // The point mapping swaps the offsets, turning (dx, dy) into (dy, dx). Left-top and
        // right-bottom stay in place while left-bottom and right-top trade places, which is the
        // unflipped order here.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(Rotate90FlipX(quad.GetLeftTop()), Rotate90FlipX(quad.GetRightTop()), Rotate90FlipX(quad.GetRightBottom()), Rotate90FlipX(quad.GetLeftBottom())) : 
            new Quadrilateral(Rotate90FlipX(quad.GetLeftTop()), Rotate90FlipX(quad.GetLeftBottom()), Rotate90FlipX(quad.GetRightBottom()), Rotate90FlipX(quad.GetRightTop())));
    }

    private void Rotate90FlipY(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // The point mapping turns (dx, dy) into (-dy, -dx). It swaps left-top with right-bottom
        // while right-top and left-bottom stay, as the unflipped order shows.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(Rotate90FlipY(quad.GetLeftTop()), Rotate90FlipY(quad.GetRightTop()), Rotate90FlipY(quad.GetRightBottom()), Rotate90FlipY(quad.GetLeftBottom())) : 
            new Quadrilateral(Rotate90FlipY(quad.GetRightBottom()), Rotate90FlipY(quad.GetRightTop()), Rotate90FlipY(quad.GetLeftTop()), Rotate90FlipY(quad.GetLeftBottom())));
    }

    private void Rotate270(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // Under this mapping right-top lands at the top-left place, so it leads the unflipped
        // order.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(Rotate270(quad.GetLeftTop()), Rotate270(quad.GetRightTop()), Rotate270(quad.GetRightBottom()), Rotate270(quad.GetLeftBottom())) : 
            new Quadrilateral(Rotate270(quad.GetRightTop()), Rotate270(quad.GetRightBottom()), Rotate270(quad.GetLeftBottom()), Rotate270(quad.GetLeftTop())));
    }

    private void FlipX(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // A mirror about centerX swaps left and right, so in the unflipped order the mirrored
        // right-top becomes left-top.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(FlipX(quad.GetLeftTop()), FlipX(quad.GetRightTop()), FlipX(quad.GetRightBottom()), FlipX(quad.GetLeftBottom())) : 
            new Quadrilateral(FlipX(quad.GetRightTop()), FlipX(quad.GetLeftTop()), FlipX(quad.GetLeftBottom()), FlipX(quad.GetRightBottom())));
    }

    private void FlipY(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // A mirror about centerY swaps top and bottom, so in the unflipped order the mirrored
        // left-bottom becomes left-top.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(FlipY(quad.GetLeftTop()), FlipY(quad.GetRightTop()), FlipY(quad.GetRightBottom()), FlipY(quad.GetLeftBottom())) : 
            new Quadrilateral(FlipY(quad.GetLeftBottom()), FlipY(quad.GetRightBottom()), FlipY(quad.GetRightTop()), FlipY(quad.GetLeftTop())));
    }

    private void Rotate180(Quadrilateral quadrilateral)
    {
        Quadrilateral quad = this.GetCorners();
        // Each corner lands diagonally opposite, so in the unflipped order the rotated
        // right-bottom becomes left-top.
        this.SetBackup(this.flipped ? 
            new Quadrilateral(Rotate180(quad.GetLeftTop()), Rotate180(quad.GetRightTop()), Rotate180(quad.GetRightBottom()), Rotate180(quad.GetLeftBottom())) : 
            new Quadrilateral(Rotate180(quad.GetRightBottom()), Rotate180(quad.GetLeftBottom()), Rotate180(quad.GetLeftTop()), Rotate180(quad.GetRightTop())));
    }

    private Aspose.FileFormats.Psd.Projective.PointD Rotate90FlipX(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // Works out to x = centerX + (y - centerY) and y = centerY + (x - centerX); about center
        // (0,0), point (1,2) maps to (2,1).
        return new Aspose.FileFormats.Psd.Projective.PointD(this.centerX - (this.centerX - this.centerX - (point.GetY() - this.centerY)), this.centerY + (point.GetX() - this.centerX));
    }

    private Aspose.FileFormats.Psd.Projective.PointD Rotate90(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // About center (0,0), point (1,0) maps to (0,1), and (0,1) maps to (-1,0).
        return new Aspose.FileFormats.Psd.Projective.PointD(this.centerX - (point.GetY() - this.centerY), this.centerY + (point.GetX() - this.centerX));
    }

    private Aspose.FileFormats.Psd.Projective.PointD Rotate90FlipY(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // Works out to x = centerX - (y - centerY) and y = centerY - (x - centerX); about (0,0),
        // point (1,2) maps to (-2,-1).
        return new Aspose.FileFormats.Psd.Projective.PointD(this.centerX - (point.GetY() - this.centerY), this.centerY + (this.centerY - this.centerY - (point.GetX() - this.centerX)));
    }

    private Aspose.FileFormats.Psd.Projective.PointD Rotate270(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // Works out to x = centerX + (y - centerY) and y = centerY - (x - centerX); about (0,0),
        // point (1,0) maps to (0,-1), which Rotate90 takes back to (1,0).
        return new Aspose.FileFormats.Psd.Projective.PointD(this.centerX - (this.centerX - this.centerX - (point.GetY() - this.centerY)), this.centerY + (this.centerY - this.centerY - (point.GetX() - this.centerX)));
    }

    private Aspose.FileFormats.Psd.Projective.PointD FlipX(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // Mirrors x about centerX: with centerX 10, x 13 becomes 7, and y is kept.
        return new Aspose.FileFormats.Psd.Projective.PointD(this.centerX + (this.centerX - point.GetX()), point.GetY());
    }

    private Aspose.FileFormats.Psd.Projective.PointD FlipY(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // Mirrors y about centerY: with centerY 10, y 12 becomes 8, and x is kept.
        return new Aspose.FileFormats.Psd.Projective.PointD(point.GetX(), this.centerY + (this.centerY - point.GetY()));
    }

    private Aspose.FileFormats.Psd.Projective.PointD Rotate180(Aspose.FileFormats.Psd.Projective.PointD point)
    {
        // Reflects through the center: with center (10,10), point (13,12) becomes (7,8).
        return new Aspose.FileFormats.Psd.Projective.PointD(this.centerX + (this.centerX - point.GetX()), this.centerY + (this.centerY - point.GetY()));
    }

    /// <summary>
    /// Rotates points by a fixed angle: it subtracts origin, applies the standard rotation matrix,
    /// then adds target, so distinct origin and target also translate the point.
    /// </summary>
    private sealed class PointRotation
    {
        private readonly Aspose.FileFormats.Psd.Projective.PointD origin;

        private readonly Aspose.FileFormats.Psd.Projective.PointD target;

        /// <summary>
        /// Sine and cosine are computed once per instance and reused by every RotateAround call.
        /// </summary>
        private readonly double sin;

        private readonly double cos;

        public PointRotation(Aspose.FileFormats.Psd.Projective.PointD origin, Aspose.FileFormats.Psd.Projective.PointD target, double angle)
        {
            this.origin = origin;
            this.target = target;
            this.sin = Math.Sin(angle);
            this.cos = Math.Cos(angle);
        }

        public PointRotation(Aspose.FileFormats.Psd.Projective.PointD center, double angle)
        {
            this.origin = center;
            this.target = center;
            this.sin = Math.Sin(angle);
            this.cos = Math.Cos(angle);
        }

        public Aspose.FileFormats.Psd.Projective.PointD RotateAround(Aspose.FileFormats.Psd.Projective.PointD point)
        {
            double pointX = point.GetX();
            Aspose.FileFormats.Psd.Projective.PointD center = this.origin;
            double dx = pointX - center.GetX();
            double pointY = point.GetY();
            center = this.origin;
            double dy = pointY - center.GetY();
            // With origin and target at (0,0) and an angle of π/2, point (1,0) gives x = cos·1 −
            // sin·0 ≈ 0 and y = sin·1 + cos·0 = 1.
            double rotatedX = this.cos * dx - this.sin * dy;
            center = this.target;
            double x = rotatedX + center.GetX();
            double rotatedY = this.sin * dx + this.cos * dy;
            center = this.target;
            double y = rotatedY + center.GetY();
            return new Aspose.FileFormats.Psd.Projective.PointD(x, y);
        }
    }
}
