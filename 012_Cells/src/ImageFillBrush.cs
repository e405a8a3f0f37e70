/*
 * Holds the settings of an image fill and turns them into a texture brush sized to a path's
 * bounds. Setters clamp offsets, scales, crops and opacity into fixed ranges. IsSameAs compares
 * only the fields that matter for the current tiled or fill mode. ImageSize decodes the image and
 * caches it. CreateBrush reuses that cached image when there is one; otherwise it decodes a
 * temporary image at the path's size and may redraw it with crop margins before wrapping it in a
 * brush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ImageFillBrush
{
    private byte[] imageBytes;
    /// <summary>
    /// This is the decoded form of imageBytes. It is filled by the first ImageSize call and reused
    /// by CreateBrush.
    /// </summary>
    private Image image;
    private int frameIndex;
    private bool tiled;
    private double offsetX;
    private double offsetY;
    private double scaleX;
    private double scaleY;
    private HorizontalTileAlign horizontalAlign;
    private VerticalTileAlign verticalAlign;
    private ImageFillMode fillMode;
    private double cropLeft;
    private double cropTop;
    private double cropRight;
    private double cropBottom;
    private double opacity;

    /// <summary>
    /// A new brush is untiled, uses stretch mode, center/top alignment and full opacity, and has
    /// scales and crops of 0.
    /// </summary>
    public ImageFillBrush()
    {
        frameIndex = 0;
        tiled = false;
        horizontalAlign = HorizontalTileAlign.Center;
        verticalAlign = VerticalTileAlign.Top;
        fillMode = ImageFillMode.Stretch;
        opacity = 1d;
    }

    public byte[] ImageBytes()
    {
        return imageBytes;
    }

    public void ImageBytes(byte[] value)
    {
        imageBytes = value;
    }

    /// <summary>
    /// The first call decodes with a zero size hint and caches the result in image; later calls and
    /// CreateBrush reuse it.
    /// </summary>
    public Size ImageSize()
    {
        if (image == null)
        {
            image = ImageUtil.Load(ImageBytes(), new SizeF(0f, 0f));
        }

        return image.Size;
    }

    public int FrameIndex()
    {
        return frameIndex;
    }

    public void FrameIndex(int value)
    {
        frameIndex = value;
    }

    public bool Tiled()
    {
        return tiled;
    }

    public void Tiled(bool value)
    {
        tiled = value;
    }

    public double OffsetX()
    {
        return offsetX;
    }

    public void OffsetX(double value)
    {
        // Offsets are clamped to the range -2112 to 2112; for example, 3000 becomes 2112.
        offsetX = Clamp(value, -2112d, 2112d);
    }

    public double OffsetY()
    {
        return offsetY;
    }

    public void OffsetY(double value)
    {
        offsetY = Clamp(value, -2112d, 2112d);
    }

    public double ScaleX()
    {
        return scaleX;
    }

    public void ScaleX(double value)
    {
        // Scales are clamped to 0 to 100.
        scaleX = Clamp(value, 0d, 100d);
    }

    public double ScaleY()
    {
        return scaleY;
    }

    public void ScaleY(double value)
    {
        scaleY = Clamp(value, 0d, 100d);
    }

    public HorizontalTileAlign HorizontalAlign()
    {
        return horizontalAlign;
    }

    public void HorizontalAlign(HorizontalTileAlign value)
    {
        horizontalAlign = value;
    }

    public VerticalTileAlign VerticalAlign()
    {
        return verticalAlign;
    }

    public void VerticalAlign(VerticalTileAlign value)
    {
        verticalAlign = value;
    }

    public ImageFillMode FillMode()
    {
        return fillMode;
    }

    public void FillMode(ImageFillMode value)
    {
        fillMode = value;
    }

    public double CropLeft()
    {
        return cropLeft;
    }

    public void CropLeft(double value)
    {
        // Crops are percentages of the drawn bitmap, clamped to -100 to 100. A negative value
        // moves that edge outside the bitmap.
        cropLeft = Clamp(value, -100d, 100d);
    }

    public double CropTop()
    {
        return cropTop;
    }

    public void CropTop(double value)
    {
        cropTop = Clamp(value, -100d, 100d);
    }

    public double CropRight()
    {
        return cropRight;
    }

    public void CropRight(double value)
    {
        cropRight = Clamp(value, -100d, 100d);
    }

    public double CropBottom()
    {
        return cropBottom;
    }

    public void CropBottom(double value)
    {
        cropBottom = Clamp(value, -100d, 100d);
    }

    private double Clamp(double value, double min, double max)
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

    public double Opacity()
    {
        return opacity;
    }

    /// <summary>
    /// Negative values become 0 and values above 1e9 become 1e9. Any value between 1 and 1e9 is
    /// kept as given.
    /// </summary>
    public void Opacity(double value)
    {
        if (value < 0d)
        {
            opacity = 0d;
        }
        else if (value > 1e+09)
        {
            opacity = 1e+09;
        }
        else
        {
            opacity = value;
        }
    }

    public bool IsSameAs(ImageFillBrush other)
    {
        if (other == null)
        {
            return false;
        }

        // Image bytes are compared only when both brushes have them, so a brush without bytes
        // passes this check against any image.
        if (imageBytes != null && other.imageBytes != null)
        {
            if (!ImageUtil.AreEqual(imageBytes, other.imageBytes))
            {
                return false;
            }
        }

        if (frameIndex != other.FrameIndex())
        {
            return false;
        }

        if (tiled != other.Tiled())
        {
            return false;
        }

        // Tiled brushes compare offsets, scales and alignment but not crops. Untiled brushes
        // compare fill mode, then crops for Stretch or opacity for Scale only.
        if (tiled)
        {
            if (offsetX != other.OffsetX() || scaleX != other.ScaleX())
            {
                return false;
            }

            if (offsetY != other.OffsetY() || scaleY != other.ScaleY())
            {
                return false;
            }

            if (HorizontalAlign() != other.HorizontalAlign() || VerticalAlign() != other.VerticalAlign())
            {
                return false;
            }
        }
        else
        {
            if (FillMode() != other.FillMode())
            {
                return false;
            }

            if (FillMode() == ImageFillMode.Stretch)
            {
                if (CropLeft() != other.CropLeft() || cropTop != other.cropTop || CropRight() != other.CropRight() || CropBottom() != other.CropBottom())
                {
                    return false;
                }
            }
            else if (FillMode() == ImageFillMode.Scale && Opacity() != other.Opacity())
            {
                return false;
            }
        }

        return true;
    }

    internal Brush CreateBrush(GraphicsPath path, float scale)
    {
        RectangleF bounds = GraphicsHelper.GetBounds(path);
        // A path with no area gets a brush of Color.Empty, which is fully transparent.
        if (bounds.Width <= 0f || bounds.Height <= 0f)
        {
            return new SolidBrush(Color.Empty);
        }

        // Widths or heights between 0 and 1 are raised to 1, so the bitmap created below is at
        // least one pixel on each side.
        if (bounds.Width < 1f)
        {
            bounds.Width = 1f;
        }

        if (bounds.Height < 1f)
        {
            bounds.Height = 1f;
        }

        Image source;
        // A cached image is used as is and is not disposed here. Otherwise a temporary image is
        // decoded at the bounds size.
        if (image == null)
        {
            source = ImageUtil.Load(ImageBytes(), bounds.Size);
        }
        else
        {
            source = image;
        }

        if (tiled)
        {
            return new ScaledTextureBrush(source, WrapMode.Tile, bounds.X, bounds.Y, bounds.Width, bounds.Height, (float)scaleX, (float)scaleY);
        }

        bool keepsSource = false;
        ImageFormatKind format = ImageFormatDetector.Detect(ImageBytes());
        // A JPEG or BMP source with no crop goes straight into the brush. Any other format, or any
        // non-zero crop, is redrawn into a new bitmap the size of the bounds.
        if (format == ImageFormatKind.Jpeg || format == ImageFormatKind.Bmp)
        {
            keepsSource = true;
        }

        Image result = source;
        if (!keepsSource || CropLeft() != 0d || CropRight() != 0d || CropTop() != 0d || CropBottom() != 0d)
        {
            result = new Bitmap((int)bounds.Width, (int)bounds.Height);
            Graphics graphics = Graphics.FromImage(result);
            GraphicsHelper.ApplyQuality(graphics);
            // Crop example: in a 200-pixel-wide bitmap, CropLeft 10 and CropRight 20 draw the
            // image from x 20 to x 160, so it is 140 pixels wide. The (int) casts on the bitmap
            // size truncate, so a bounds width of 150.7 gives 150.
            float left = (float)(result.Width * CropLeft() / 100d);
            float top = (float)(result.Height * CropTop() / 100d);
            float right = result.Width - (float)(result.Width * CropRight() / 100d);
            float bottom = result.Height - (float)(result.Height * CropBottom() / 100d);
            RectangleF target = new RectangleF(left, top, right - left, bottom - top);
            RectangleF sourceRect = new RectangleF(0f, 0f, source.Width, source.Height);
            graphics.DrawImage(source, target, sourceRect, GraphicsUnit.Pixel);
            graphics.Dispose();
            // Only the temporary decoded source is disposed after the redraw; the cached image
            // stays available for later calls.
            if (image == null)
            {
                source.Dispose();
            }
        }

        // Untiled brushes clamp the texture at its edges instead of repeating it.
        return new ScaledTextureBrush(result, WrapMode.Clamp, bounds.X, bounds.Y, bounds.Width, bounds.Height, (float)scaleX, (float)scaleY);
    }
}
