/*
 * Draws an image into a target region of a System.Drawing surface, or passes it to a vector
 * graphics object as a picture shape. RenderCore chooses its path by the visible flag. The visible
 * path maps the corners into an axis-aligned device rectangle, stores it as the destination
 * rectangle and paints through a partial pixel raster clipped to Bounds. The other path draws the
 * whole image with GDI+ onto the corner points. The corners are shared state: measuring, the
 * visible path and the shape export each reduce them to a bounding rectangle.
 */
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// Draws an image onto the area given by its corner points.
/// </summary>
internal sealed class ImageDrawing : ImageDrawOperation, IBoundedVisual, IRenderSettings, IPageSettings
{
    /// <summary>
    /// Set, together with targetLocation, only when the destination rectangle is empty. After
    /// SetDestRect has stored a non-empty rectangle, later renders reuse these values.
    /// </summary>
    private Size targetSize;
    private PointF targetLocation;
    /// <summary>
    /// A new filler is created on each visible render and disposed in that render's finally block,
    /// so it is not usable between renders.
    /// </summary>
    private ImageExtensions.mqy partialFiller;
    private ResizeLoaderBase partialLoader;
    /// <summary>
    /// The GDI+ DrawImage overloads that take a point array read three points, in the order
    /// upper-left, upper-right, lower-left.
    /// </summary>
    private PointF[] corners;
    private Rectangle bounds;
    private bool visible;
    /// <summary>
    /// Gets the corner points.
    /// </summary>
    public PointF[] GetCorners()
    {
        return this.corners;
    }
    /// <summary>
    /// Sets the corner points.
    /// </summary>
    /// <param name="path">The corner points.</param>
    public void SetCorners(PointF[] path)
    {
        this.corners = path;
    }
    /// <summary>
    /// Gets the bounds.
    /// </summary>
    public Rectangle GetBounds()
    {
        return this.bounds;
    }
    /// <summary>
    /// Sets the bounds.
    /// </summary>
    public void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }
    public bool IsVisible()
    {
        return this.visible;
    }
    public void SetVisible(bool value)
    {
        this.visible = value;
    }
    public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        return RenderSurfaceBase.ToDevicePointsBounds(graphics, this.PageUnit, this.GetCorners());
    }
    protected override void RenderCore(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
    {
        RectangleF rectangleF = default;
        Image image2 = this.GetImage();
        if (image2 == null)
        {
            return;
        }
        if (this.IsVisible())
        {
            // The transform is cloned before ResetTransform for two reasons: the finally block
            // restores it, and the corner points are still mapped into device space through it.
            System.Drawing.Drawing2D.Matrix transform = graphics.Transform.Clone();
            try
            {
                graphics.ResetTransform();
                rectangleF = this.GetDestRect();
                // An empty destination rectangle means no rectangle has been stored yet. The
                // corners are then mapped through the saved transform plus a vertical shift by
                // Bounds.Y and reduced to their integer bounding box.
                if (rectangleF.IsEmpty)
                {
                    System.Drawing.PointF[] array = GetCorners().ToGdiPoints();
                    Rectangle roundedBounds = GetBounds();
                    System.Drawing.Drawing2D.Matrix pointTransform = transform.Clone();
                    pointTransform.Translate(0f, (float)roundedBounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                    pointTransform.TransformPoints(array);
                    pointTransform.Dispose();
                    rectangleF = (RectangleF)GeometryConverter2.FromDrawing(GetPointsBounds(array));
                    targetSize = new Size((int)rectangleF.Width, (int)rectangleF.Height);
                    targetLocation = rectangleF.Location;
                }

                partialFiller = new ImageExtensions.mqy(image2.Palette, rectangleF, GetImageAttributes().ToGdiImageAttributes());
                partialLoader = new PartialPixelRaster(image2.Width, image2.Height, targetSize.Width, targetSize.Height, partialFiller, image2.cwen());
                // Once this rectangle is stored, the next visible render skips the corner mapping
                // above and keeps the earlier targetSize and targetLocation.
                this.SetDestRect(rectangleF);
                // Only the part of the destination inside Bounds is painted. When the two do not
                // overlap, nothing is drawn, and the finally block still restores the transform
                // and disposes the filler.
                RectangleF intersectionBounds = RectangleF.Intersect(rectangleF, (RectangleF)GetBounds());
                if (intersectionBounds.IsEmpty)
                {
                    return;
                }

                partialFiller.cswf(graphics, Rectangle.Ceiling((RectangleF)GetBounds()));
                ImageExtensions.csvu(image2, intersectionBounds, targetLocation, partialLoader);
            }
            finally
            {
                graphics.Transform = transform;
                partialFiller?.Dispose();
            }
            return;
        }
        // On the non-visible path the whole image is converted to a System.Drawing image, which is
        // disposed after drawing even if DrawImage throws.
        System.Drawing.Image image3 = ImageExtensions.csvu(image2);
        try
        {
            if (GetImageAttributes() == null)
            {
                // GDI+ maps the source rectangle onto the parallelogram spanned by the corner
                // points.
                graphics.DrawImage(image3, GetCorners().ToGdiPoints(), GetSourceRect().ToGdiRectangle(), GetUnits());
            }
            else
            {
                if (!RuntimePlatform.IsNeverEnabled())
                {
                    graphics.DrawImage(image3, GetCorners().ToGdiPoints(), GetSourceRect().ToGdiRectangle(), GetUnits(), GetImageAttributes().ToGdiImageAttributes());
                }
                else
                {
                    // The fallback builds an axis-aligned rectangle. Its width comes from corners
                    // 0 and 1 and its height from corners 0 and 2, so any skew or rotation is
                    // dropped. For example, (10,20), (110,20), (10,70) gives a 100 by 50 rectangle
                    // at (10,20).
                    RectangleF fGParallelogramToFill = new RectangleF(GetCorners()[0], new SizeF(GetCorners()[1].X - GetCorners()[0].X, GetCorners()[2].Y - GetCorners()[0].Y));
                    // Round components of bounds to not have weird artifacts while drawing
                    fGParallelogramToFill.Width = (float)MathHelper.aodo(fGParallelogramToFill.Width);
                    fGParallelogramToFill.Height = (float)MathHelper.aodo(fGParallelogramToFill.Height);
                    fGParallelogramToFill.X = (float)MathHelper.aodo(fGParallelogramToFill.Left);
                    fGParallelogramToFill.Y = (float)MathHelper.aodo(fGParallelogramToFill.Top);
                    graphics.DrawImage(
                        image3,
                        System.Drawing.Rectangle.Round(GeometryConverter2.ToDrawing(fGParallelogramToFill)),
                        GetSourceRect().Left,
                        GetSourceRect().Top,
                        GetSourceRect().Width,
                        GetSourceRect().Height,
                        System.Drawing.GraphicsUnit.Pixel,
                        GetImageAttributes().ToGdiImageAttributes());
                }
            }
        }
        finally
        {
            if (image3 != null)
            {
                image3.Dispose();
            }
        }
    }
    /// <summary>
    /// Returns the integer bounding box of the points. Each coordinate is truncated toward zero
    /// before the min/max test. For example, (1.7,2.2) and (5.9,8.8) give x=1, y=2, width 4, height
    /// 6. The array must hold at least one point.
    /// </summary>
    private static System.Drawing.Rectangle GetPointsBounds(System.Drawing.PointF[] points)
    {
        int num = (int)points[0].X;
        int num2 = (int)points[0].Y;
        int val = num;
        int val2 = num2;
        for (int i = 0; i < points.Length; i++)
        {
            int num3 = (int)points[i].X;
            int num4 = (int)points[i].Y;
            if (num3 < num)
            {
                num = num3;
            }

            if (num3 > val)
            {
                val = num3;
            }

            if (num4 < num2)
            {
                num2 = num4;
            }

            if (num4 > val2)
            {
                val2 = num4;
            }
        }

        return new System.Drawing.Rectangle(num, num2, val - num, val2 - num2);
    }
    public override void __n8030d65253cafe937d3586e6(SelneNo.Graphics graphics)
    {
        // The image is saved into an in-memory stream in 32768-byte chunks. The stream is rewound
        // to 0 so the picture shape reads it from the start; the shape is placed at the corners'
        // bounding box.
        ChunkedMemoryStream memoryStream = new ChunkedMemoryStream(32768);
        this.GetImage().Save(memoryStream);
        memoryStream.Position = 0L;
        Rectangle bounds = GeometryConverter2.FromDrawing(GetPointsBounds(GeometryConverter2.ToDrawing(GetCorners())));
        PictureShape parallelogram = new PictureShape(GeometryConverter2.ToDrawing(bounds.Location), GeometryConverter2.ToDrawing(bounds.Size), memoryStream);
        graphics.cwdd().__n09598a7f1f4bfc71b55f3c40(parallelogram);
    }
}
