/*
 * Holds the fill settings for a shape's picture: image bytes, a cached Image and a set of clamped
 * numeric options. CreateBrush turns these into a brush for a path's bounds. It takes one of four
 * paths: a tiled BrushSource when filled, or otherwise a bitmap that is stretched with percentage
 * insets, tiled from the image's own proportions or tiled at a size set by spacing divided by
 * opacity. IsSameAs compares only the settings that matter for the active mode. The cached image
 * is filled lazily by GetImageSize, and RefreshImage replaces it; while it is set, CreateBrush
 * uses it instead of loading the bytes again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class ImageFilter: IShapeStyle, IDisposable
{
    byte[] data;
    Image image;
    int count;
    bool filled;
    double widthValue;
    double xValue;
    double yValue;
    double radiusValue;
    LineStyleKind lineStyle;
    FillStyleKind fillStyle;
    ImageFillMode shadow;
    double angle;
    double skew;
    double scaleX;
    double scaleY;
    /// <summary>
    /// Opacity and spacing both start at 1, so the default-mode zoom rate starts at 1.
    /// </summary>
    double opacity = 1;
    bool keepAspect;
    bool disposed;
    double spacing = 1;

    public ImageFilter()
    {
        this.count = 0;
        this.filled = false;
        this.lineStyle = LineStyleKind.Default;
        this.fillStyle = FillStyleKind.None;
        this.shadow = ImageFillMode.Stretch;
        this.opacity = 1;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }

    /// <summary>
    /// Loads and caches the image on first call with a zero target size; later calls, and
    /// CreateBrush, reuse the cached image.
    /// </summary>
    public Size GetImageSize()
    {
        if (this.image == null)
        {
            this.image = ExportHelper.LoadImageFitted(this.GetData(), new SizeF(0, 0));
        }
        return this.image.Size;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public bool IsFilled()
    {
        return this.filled;
    }

    public void SetFilled(bool value)
    {
        this.filled = value;
    }

    public double GetWidth()
    {
        return this.widthValue;
    }

    public void SetWidth(double value)
    {
        // Width and X are limited to ±2112; for example, SetWidth(3000) stores 2112.
        this.widthValue = this.Clamp(value, -2112, 2112);
    }

    public double GetX()
    {
        return this.xValue;
    }

    public void SetX(double value)
    {
        this.xValue = this.Clamp(value, -2112, 2112);
    }

    public double GetY()
    {
        return this.yValue;
    }

    public void SetY(double value)
    {
        // Y and radius are limited to 0 through 100, so SetY(150) stores 100 and SetY(-5) stores
        // 0.
        this.yValue = this.Clamp(value, 0, 100);
    }

    public double GetRadius()
    {
        return this.radiusValue;
    }

    public void SetRadius(double value)
    {
        this.radiusValue = this.Clamp(value, 0, 100);
    }

    public LineStyleKind GetLineStyle()
    {
        return this.lineStyle;
    }

    public void SetLineStyle(LineStyleKind value)
    {
        this.lineStyle = value;
    }

    public FillStyleKind GetFillStyle()
    {
        return this.fillStyle;
    }

    public void SetFillStyle(FillStyleKind value)
    {
        this.fillStyle = value;
    }

    public ImageFillMode GetShadow()
    {
        return this.shadow;
    }

    public void SetShadow(ImageFillMode value)
    {
        this.shadow = value;
    }

    public double GetAngle()
    {
        return this.angle;
    }

    public void SetAngle(double value)
    {
        // Angle, skew and the two scales are limited to -100 through 100 and are read as
        // percentages in the stretch mode of CreateBrush.
        this.angle = this.Clamp(value, -100, 100);
    }

    public double GetSkew()
    {
        return this.skew;
    }

    public void SetSkew(double value)
    {
        this.skew = this.Clamp(value, -100, 100);
    }

    public double GetScaleX()
    {
        return this.scaleX;
    }

    public void SetScaleX(double value)
    {
        this.scaleX = this.Clamp(value, -100, 100);
    }

    public double GetScaleY()
    {
        return this.scaleY;
    }

    public void SetScaleY(double value)
    {
        this.scaleY = this.Clamp(value, -100, 100);
    }

    double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }
        return value;
    }

    public double GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(double value)
    {
        // Opacity is only floored at 0 and capped at 1e9, not at 1.
        if (value < 0)
        {
            this.opacity = 0;
        }
        else if (value > 1e9)
        {
            this.opacity = 1e9;
        }
        else
        {
            this.opacity = value;
        }
    }

    /// <summary>
    /// Equality by settings: image bytes are compared only when both sides have them, so a null on
    /// either side does not make the objects differ.
    /// </summary>
    public bool IsSameAs(ImageFilter clone)
    {
        if (clone == null)
        {
            return false;
        }
        if (this.data != null && clone.data != null && !ExportHelper.BytesEqual(this.data, clone.data))
        {
            return false;
        }
        if (this.count != clone.GetCount())
        {
            return false;
        }

        if (this.filled != clone.IsFilled())
        {
            return false;
        }

        // Filled fills compare geometry and line and fill styles; unfilled fills compare the mode
        // and then only that mode's own settings.
        if (this.filled)
        {
            if (this.widthValue != clone.GetWidth() || this.yValue != clone.GetY())
            {
                return false;
            }

            if (this.xValue != clone.GetX() || this.radiusValue != clone.GetRadius())
            {
                return false;
            }

            if (this.GetLineStyle() != clone.GetLineStyle() || this.GetFillStyle() != clone.GetFillStyle())
            {
                return false;
            }
        }
        else
        {
            if (this.GetShadow() != clone.GetShadow())
            {
                return false;
            }

            if (this.GetShadow() == ImageFillMode.Stretch)
            {
                if (this.GetAngle() != clone.GetAngle() || this.skew != clone.skew || this.GetScaleX() != clone.GetScaleX() || this.GetScaleY() != clone.GetScaleY())
                {
                    return false;
                }
            }
            else if (this.GetKeepAspect() != clone.GetKeepAspect() || (this.GetShadow() != ImageFillMode.Tile && (this.GetOpacity() != clone.GetOpacity() || this.GetSpacing() != clone.GetSpacing())))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Gets the brush according to the fill mode.
    /// </summary>
    /// <param name="path">Rectangle path.</param>
    /// <returns>
    /// Brush
    /// </returns>
    internal Brush CreateBrush(GraphicsPath path, float scale)
    {
        // Empty bounds give a brush of Color.Empty, which has an alpha of zero.
        RectangleF bounds = ImageTextHelper.GetPathBounds(path);
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return new SolidBrush(Color.Empty);
        }

        // Positive sizes below one pixel are raised to 1 so the bitmaps below have at least one
        // pixel.
        if (bounds.Width < 1)
        {
            bounds.Width = 1;
        }

        if (bounds.Height < 1)
        {
            bounds.Height = 1;
        }

        Image img = null;
        // With no cached image, a copy is loaded at the bounds size; that copy is disposed after
        // drawing in the unfilled modes.
        if (this.image == null)
        {
            img = ExportHelper.LoadImageFitted(this.GetData(), bounds.Size);
        }
        else
        {
            img = this.image;
        }

        if (this.filled)
        {
            // Filled mode hands the image to a tiled BrushSource with Y and radius as extra
            // parameters, and the image is not disposed here.
            return new BrushSource(img, WrapMode.Tile, bounds.X, bounds.Y, bounds.Width, bounds.Height, (float)this.yValue, (float)this.radiusValue);
        }

        switch (this.shadow)
        {
            case ImageFillMode.Stretch:
                {
                    Bitmap bitmap = new Bitmap((int)bounds.Width, (int)bounds.Height);
                    Graphics graphics = Graphics.FromImage(bitmap);
                    ImageTextHelper.ClearGraphics(graphics);
                    // Angle, scaleX, skew and scaleY are left, top, right and bottom insets in
                    // percent. For example, a 200×100 bitmap with 10, 20, 10, 20 gives x=20, y=20,
                    // width=180, height=80, so the image is drawn into (20, 20, 160, 60).
                    float x = (float)(bitmap.Width * GetAngle() / 100);
                    float y = (float)(bitmap.Height * GetScaleX() / 100);
                    float width = bitmap.Width - (float)(bitmap.Width * GetSkew() / 100);
                    float height = bitmap.Height - (float)(bitmap.Height * GetScaleY() / 100);
                    RectangleF destRect = new RectangleF(x, y, width - x, height - y);
                    RectangleF srcRect = new RectangleF(0, 0, img.Width, img.Height);
                    graphics.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                    graphics.Dispose();
                    if (img != this.image)
                    {
                        img.Dispose();
                    }
                    return new BrushSource(bitmap, bounds);
                }
            case ImageFillMode.Tile:
                {
                    Bitmap newImg = new Bitmap(ExportHelper.CeilingToInt(bounds.Width), ExportHelper.CeilingToInt(bounds.Height));
                    if (this.GetKeepAspect())
                    {
                        // Tiles keep the image's aspect at full bounds height and run left to
                        // right. For a 50×100 image in 120×40 bounds, each tile is 50*40/100 = 20
                        // wide and tCount = 120/20+1 = 7, so the last tile covers any remainder.
                        int zoomScaledWidth = (int)(img.Width * bounds.Height / img.Height);
                        Graphics gp = Graphics.FromImage(newImg);
                        ImageTextHelper.ClearGraphics(gp);
                        int tCount = (int)bounds.Width / zoomScaledWidth + 1;
                        float left = 0;
                        for (int i = 0; i < tCount; i++)
                        {
                            float x = left;
                            float y = 0;
                            float width = left + zoomScaledWidth;
                            float height = newImg.Height;

                            RectangleF destRect = new RectangleF(x, y, width - x, height - y);
                            // The source rectangle leaves out the last pixel column.
                            RectangleF srcRect = new RectangleF(0, 0, img.Width - 1, img.Height);
                            gp.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                            left = width;
                        }
                        gp.Dispose();
                    }
                    else
                    {
                        // Without keep-aspect, tiles span the full width and are stacked from the
                        // bottom edge upward, each at the image's height scaled to the bounds
                        // width.
                        int zoomScaledHeight = (int)(img.Height * bounds.Width / img.Width);
                        Graphics gp = Graphics.FromImage(newImg);
                        ImageTextHelper.ClearGraphics(gp);
                        int tCount = (int)bounds.Height / zoomScaledHeight + 1;
                        float bottom = bounds.Height;
                        for (int i = 0; i < tCount; i++)
                        {
                            float x = 0;
                            float y = bottom - zoomScaledHeight;
                            float width = newImg.Width;
                            float height = bottom;

                            RectangleF destRect = new RectangleF(x, y, width - x, height - y);
                            RectangleF srcRect = new RectangleF(0, 0, img.Width, img.Height - 1);
                            gp.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);

                            bottom = y;
                        }
                        gp.Dispose();
                    }
                    if (img != this.image)
                    {
                        img.Dispose();
                    }
                    return new BrushSource(newImg, bounds);
                }

            default:
                {
                    // Tile size here comes from spacing divided by opacity rather than from the
                    // image. For example, spacing 2 and opacity 1 give zoomRate 2, so a 100-pixel
                    // width yields 50-pixel tiles and tCount 3.
                    double zoomRate = this.GetSpacing() / this.opacity;
                    Bitmap newImg = new Bitmap(ExportHelper.CeilingToInt(bounds.Width), ExportHelper.CeilingToInt(bounds.Height));
                    if (this.GetKeepAspect())
                    {
                        // Math.Max keeps the tile at least one pixel wide, so the tile count below
                        // never divides by zero.
                        int zoomScaledWidth = Math.Max(1, ExportHelper.CeilingToInt(newImg.Width / zoomRate));
                        Graphics gp = Graphics.FromImage(newImg);
                        ImageTextHelper.ClearGraphics(gp);
                        int tCount = (int)bounds.Width / zoomScaledWidth + 1;
                        for (int i = 0; i < tCount; i++)
                        {
                            float x = (float)(zoomScaledWidth * i);
                            float y = 0;
                            float width = x + zoomScaledWidth;
                            float height = bounds.Height;

                            RectangleF destRect = new RectangleF(x, y, width - x, height - y);
                            RectangleF srcRect = new RectangleF(0, 0, img.Width - 1, img.Height);
                            gp.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                        }
                        gp.Dispose();
                    }
                    else
                    {
                        int zoomScaledHeight = Math.Max(1, ExportHelper.CeilingToInt(newImg.Height / zoomRate));
                        Graphics gp = Graphics.FromImage(newImg);
                        ImageTextHelper.ClearGraphics(gp);
                        int tCount = (int)bounds.Height / zoomScaledHeight + 1;
                        for (int i = 0; i < tCount; i++)
                        {
                            float x = 0;
                            // Tile i occupies the band that ends i tile heights above the bottom
                            // edge, so the tiles fill upward from the bottom.
                            float y = bounds.Height - (zoomScaledHeight * (i + 1));
                            float width = newImg.Width;
                            float height = y + zoomScaledHeight;

                            RectangleF destRect = new RectangleF(x, y, width - x, height - y);
                            RectangleF srcRect = new RectangleF(0, 0, img.Width, img.Height - 1);
                            gp.DrawImage(img, destRect, srcRect, GraphicsUnit.Pixel);
                        }
                        gp.Dispose();
                    }
                    if (img != this.image)
                    {
                        img.Dispose();
                    }
                    return new BrushSource(newImg, bounds);
                }
        }
    }

    public double GetSpacing()
    {
        return this.spacing;
    }

    public void SetSpacing(double value)
    {
        this.spacing = value;
    }

    public bool GetKeepAspect()
    {
        return this.keepAspect;
    }

    public void SetKeepAspect(bool value)
    {
        this.keepAspect = value;
    }

    /// <summary>
    /// Replaces the cached image with the result of ExportHelper.ToGrayscale. The source is the
    /// image decoded from the stored bytes when nothing is cached, or the cached image itself; with
    /// neither, nothing changes.
    /// </summary>
    internal void RefreshImage()
    {
        Image loadImg = null;
        if (this.image == null && this.GetData() != null)
        {
            MemoryStream ms = new MemoryStream(this.GetData());
            loadImg = Image.FromStream(ms);
        }
        else
        {
            loadImg = this.image;
        }
        if (loadImg != null)
        {
            this.image = ExportHelper.ToGrayscale(loadImg, loadImg.Width, loadImg.Height);
        }
    }

    public void Dispose()
    {
        this.Dispose2(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed flag makes repeated calls do nothing. Only the byte array reference is cleared,
    /// and only when called with disposing set to true.
    /// </summary>
    protected void Dispose2(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing)
            {
                if (this.data != null)
                {
                    this.data = null;
                }
            }

            this.disposed = true;
        }
    }
}
