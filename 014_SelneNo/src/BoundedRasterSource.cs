/*
 * Base for disposable sources that cover one rectangle of a raster image. The rectangle is clipped
 * to the image bounds once, at construction, and Size, Width and Height all read that clipped
 * rectangle.
 */
using SelneNo;
using System.Diagnostics.CodeAnalysis;

internal abstract class BoundedRasterSource : DisposableObject, IObjectWithBounds
{
    private readonly RasterImage image;

    private readonly Rectangle bounds;

    protected BoundedRasterSource(RasterImage image, Rectangle bounds)
        : base()
    {
        this.image = image;
        // Intersecting means a requested rectangle that reaches past the image keeps only its
        // overlap with the image.
        this.bounds = Rectangle.Intersect(image.Bounds, bounds);
    }

    public RasterImage GetRasterImage()
    {
        return image;
    }

    public Size Size
    {
        get { return Bounds.Size; }
    }

    public Rectangle Bounds
    {
        get { return bounds; }
    }

    public int Width
    {
        get { return Bounds.Width; }
    }

    public int Height
    {
        get { return Bounds.Height; }
    }
}
