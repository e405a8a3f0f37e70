using System;
using System.Drawing;

public sealed class ImageSizeResolver
{
    /// <summary>Content bounds</summary>
    private RectangleF contentBounds = new RectangleF();
    /// <summary>Clip bounds</summary>
    private RectangleF clipBounds;

    ///<summary>Initializes a new instance of the <see cref="ImageSizeResolver"/> class.</summary>
    public ImageSizeResolver()
    {
    }

    /// <summary>Gets the content bounds.</summary>
    public RectangleF GetContentBounds()
    {
        return this.contentBounds;
    }

    /// <summary>Sets the content bounds.</summary>
    /// <param name="value">The property value.</param>
    public void SetContentBounds(RectangleF value)
    {
        this.contentBounds = value;
    }

    /// <summary>Gets the clip bounds.</summary>
    public RectangleF GetClipBounds()
    {
        return this.clipBounds;
    }

    /// <summary>Sets the clip bounds.</summary>
    /// <param name="value">The property value.</param>
    public void SetClipBounds(RectangleF value)
    {
        this.clipBounds = value;
    }

    /// <summary>Normalize size according to original size and magnification factors</summary>
    /// <param name="originalSize">Size of originalSize.</param>
    /// <param name="width">Normalized width.</param>
    /// <param name="height">Normalized height.</param>
    public void ResolveSize(SizeF originalSize, out float width, out float height)
    {
        SizeF orig = this.GetContentBounds().Size;
        SizeF size = orig;
        RectangleF absMagnification = this.GetClipBounds();
        if (size.Width <= 0) size.Width = originalSize.Width;
        if (size.Height <= 0) size.Height = originalSize.Height;
        // Fallback
        if (size.Width <= 0)
        {
            originalSize.Width = 0;
            size.Width = (float) DisplayMetrics.GetScreenWidthPixels();
        }
        // Fallback
        if (size.Height <= 0)
        {
            originalSize.Height = 0;
            size.Height = (float) DisplayMetrics.GetScreenHeightPixels();
        }

        if (orig != size && originalSize.Width * originalSize.Height == 0)
        {
            float nx = absMagnification.Width > 0 ? absMagnification.Width : size.Width;
            float ny = absMagnification.Height > 0 ? absMagnification.Height : size.Height;

            if (originalSize.Width + originalSize.Height > 0)
            {
                if (originalSize.Width > 0)
                {
                    size.Height = originalSize.Width*ny/nx;
                }
                else
                {
                    size.Width = originalSize.Height * nx / ny;
                }
            }
            else
            {
                if (nx > ny)
                {
                    size.Width = Math.Max(size.Width, nx);
                    size.Height = (size.Width > nx ? ny * (size.Width / nx) : ny);
                }
                else
                {
                    size.Width = (size.Height > ny ? nx * (size.Height / ny) : nx);
                    size.Height = Math.Max(size.Height, ny);
                }
            }
            
        }
        width = size.Width;
        height = size.Height;
    }
}
