/*
 * Applies a per-pixel byte mask to pixel buffers. It scales the alpha of packed ARGB integers
 * through a blend delegate, or scales whole bytes in a byte buffer. The mask comes from one of
 * three sources: an object header's data with bounds made relative to an absolute origin, a raw
 * byte array, or the alpha channel of pixels loaded from a raster source. Target pixels inside the
 * mask bounds use the matching mask byte, and pixels outside use a background byte.
 */
using SelneNo;

[Label]
internal sealed class MaskBlender : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Takes a packed ARGB pixel and a mask byte, and returns the new packed pixel.
    /// </summary>
    private delegate int BlendBitmapWithReferencedData(int bitmap, byte reference);

    private readonly BlendBitmapWithReferencedData blend;
    private readonly byte backgroundColor;
    private readonly byte[] data;
    private readonly Rectangle bounds;

    public MaskBlender(ObjectHeader settings, Rectangle absoluteBounds, bool respectBounds = false)
    {
        // A null header or empty bounds leaves every field at its default; blend stays null, and
        // both Process methods check for that before touching data.
        if (settings == null || settings.GetBounds().IsEmpty)
            return;

        // Makes the mask origin relative to absoluteBounds, so a header at (110, 50) with an
        // absolute origin of (100, 40) gives a mask at (10, 10).
        this.bounds = new Rectangle(
            settings.GetBounds().Left - absoluteBounds.Left,
            settings.GetBounds().Top - absoluteBounds.Top,
            settings.GetBounds().Width,
            settings.GetBounds().Height);

        // Replaces the relative origin with the origin of absoluteBounds and keeps the header's
        // width and height.
        if (respectBounds)
            this.bounds.Location = new Point(absoluteBounds.Left, absoluteBounds.Top);

        // The header's flags byte becomes the mask value used outside the mask bounds.
        this.backgroundColor = settings.GetFlags();
        this.blend = GetBlendMethod(settings.GetPalette());
        this.data = settings.GetData();
    }

    public MaskBlender(byte[] data, Rectangle bounds)
    {
        this.bounds = bounds;
        this.blend = CalculateColor;
        this.backgroundColor = 0;
        this.data = data;
    }

    public MaskBlender(IRasterImageArgb32PixelLoader source, Rectangle absoluteBounds)
    {
        var pixelLoader = new Argb32PixelLoader();
        this.bounds = absoluteBounds;
        // Loads the pixels of absoluteBounds from the source and keeps only their alpha bytes as
        // the mask; the background byte of 0 clears alpha outside it.
        source.LoadPartialArgb32Pixels(absoluteBounds, pixelLoader);
        this.blend = CalculateColor;
        this.backgroundColor = 0;
        this.data = Adapt(pixelLoader.GetPixels());
    }

    public void Process(Rectangle processTo, int[] bitmap, Point sourcePosition, Point canvasSize)
    {
        // Does nothing when no blend was chosen or the mask is empty.
        if (this.blend != null && this.data.Length > 0)
            Process(bitmap, processTo, this.data, this.bounds, this.backgroundColor, this.blend);
    }

    /// <summary>
    /// Scales each byte of a row-major buffer covering processTo without using the delegate; a mask
    /// byte of 128 applied to a value of 200 gives 128*200/255 = 100.
    /// </summary>
    public void Process(Rectangle processTo, byte[] bitmap)
    {
        var data = this.data;
        var bounds = this.bounds;
        var backgroundColor = this.backgroundColor;
        var blend = this.blend;

        if (blend == null || bounds.IsEmpty)
            return;

        var intersected = Rectangle.Intersect(bounds, processTo);
        for (var currentX = processTo.Left; currentX < processTo.Right; currentX++)
        {
            for (var currentY = processTo.Top; currentY < processTo.Bottom; currentY++)
            {
                // The buffer index is relative to the processTo origin, with rows processTo.Width
                // bytes long.
                var canvasPosition = currentX - processTo.Left + (currentY - processTo.Top) * processTo.Width;
                byte byteForColorMixing;
                if (currentX < intersected.Left || currentX >= intersected.Right || currentY < intersected.Top || currentY >= intersected.Bottom)
                    byteForColorMixing = backgroundColor;
                else
                {
                    // The mask index is relative to the mask origin, with rows bounds.Width bytes
                    // long.
                    var position = currentX - bounds.Left + (currentY - bounds.Top) * bounds.Width;
                    byteForColorMixing = data[position];
                }

                bitmap[canvasPosition] = (byte)(byteForColorMixing * bitmap[canvasPosition] / 255);
            }
        }
    }

    /// <summary>
    /// Keeps the top byte (alpha) of each packed value, so 0x80FF0000 gives 0x80.
    /// </summary>
    private static byte[] Adapt(int[] source)
    {
        var result = new byte[source.Length];
        for (var i = 0; i < source.Length; i++)
            result[i] = (byte)(source[i] >> 24);

        return result;
    }

    private static void Process(int[] canvas, Rectangle canvasBounds, byte[] data, Rectangle bounds, byte backgroundColor, BlendBitmapWithReferencedData blend)
    {
        if (bounds.IsEmpty)
            return;

        // Only pixels in the overlap of the mask and the canvas read mask data; all other pixels
        // use backgroundColor.
        var intersected = Rectangle.Intersect(bounds, canvasBounds);

        for (var currentX = canvasBounds.Left; currentX < canvasBounds.Right; currentX++)
        {
            for (var currentY = canvasBounds.Top; currentY < canvasBounds.Bottom; currentY++)
            {
                var canvasPosition = currentX - canvasBounds.Left + (currentY - canvasBounds.Top) * canvasBounds.Width;
                byte byteForColorMixing;
                if (currentX < intersected.Left || currentX >= intersected.Right || currentY < intersected.Top || currentY >= intersected.Bottom)
                    byteForColorMixing = backgroundColor;
                else
                {
                    var position = currentX - bounds.Left + (currentY - bounds.Top) * bounds.Width;
                    byteForColorMixing = data[position];
                }

                canvas[canvasPosition] = blend(canvas[canvasPosition], byteForColorMixing);
            }
        }
    }

    private static BlendBitmapWithReferencedData GetBlendMethod(Palette3 colorModel)
    {
        BlendBitmapWithReferencedData blendBitmapWithReferencedData;
        // Grayscale headers replace alpha outright, and any other palette scales the existing
        // alpha.
        if (colorModel == Palette3.Grayscale)
            blendBitmapWithReferencedData = CalculateGrayscale;
        else
            blendBitmapWithReferencedData = CalculateColor;

        return blendBitmapWithReferencedData;
    }

    private static int CalculateColor(int bitmap, byte reference)
    {
        // Scales alpha by reference/255 and keeps RGB, so alpha 200 with a reference of 128
        // becomes 100.
        return (byte)(reference * (bitmap >> 24 & 0xFF) / 255) << 24 |
               (byte)(bitmap >> 16) << 16 |
               (byte)(bitmap >> 8) << 8 |
               (byte)bitmap;
    }

    private static int CalculateGrayscale(int bitmap, byte reference)
    {
        // Sets alpha to the mask byte itself, ignoring the old alpha, and keeps RGB.
        return reference << 24 |
               (byte)(bitmap >> 16) << 16 |
               (byte)(bitmap >> 8) << 8 |
               (byte)bitmap;
    }
}
