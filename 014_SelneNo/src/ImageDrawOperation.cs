/*
 * Base for one image draw step. It holds the image, the source and destination rectangles, the
 * units and the image attributes through plain getters and setters, and leaves the drawing itself
 * to the derived Paint. Whether the image is owned is a separate flag set by the caller, and
 * Dispose checks it.
 */
using System;
using SelneNo;

/// <summary>
/// Base class of an operation that draws an image.
/// </summary>
internal abstract class ImageDrawOperation : RenderSurfaceBase, IDisposable, IGraphicsPainter
{
    private ImageAttributes imageAttributes;

    private GraphicsUnit units;

    private RectangleF sourceRect;

    private RectangleF destRect;

    private Image image;

    /// <summary>
    /// When true, Dispose releases the image. When false, the image stays usable after this
    /// operation is disposed.
    /// </summary>
    private bool imageOwned;

    public abstract void Paint(Graphics graphics);

    public ImageAttributes GetImageAttributes()
    {
        return imageAttributes;
    }

    public void SetImageAttributes(ImageAttributes value)
    {
        imageAttributes = value;
    }

    public GraphicsUnit GetUnits()
    {
        return units;
    }

    public void SetUnits(GraphicsUnit value)
    {
        units = value;
    }

    public RectangleF GetSourceRect()
    {
        return sourceRect;
    }

    public void SetSourceRect(RectangleF value)
    {
        sourceRect = value;
    }

    public RectangleF GetDestRect()
    {
        return destRect;
    }

    public void SetDestRect(RectangleF value)
    {
        destRect = value;
    }

    public Image GetImage()
    {
        return image;
    }

    public void SetImage(Image value)
    {
        image = value;
    }

    public bool IsImageOwned()
    {
        return imageOwned;
    }

    public void SetImageOwned(bool value)
    {
        imageOwned = value;
    }

    /// <summary>
    /// Disposes the image if it is owned.
    /// </summary>
    public virtual void Dispose()
    {
        // Only the image is released here; the image attributes are not disposed, and a null image
        // is skipped.
        if (IsImageOwned())
        {
            Image ownedImage = GetImage();
            if (ownedImage != null)
            {
                ownedImage.Dispose();
            }
        }
    }
}
