using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
internal static class BrushBitmapFactory
{
    /// <summary>
    /// Converts a hatch paint to a grayscale bitmap
    /// </summary>
    /// <param name="paintServer">Hatch paint server</param>
    /// <returns>Gray scale bitmap</returns>
    public static Bitmap CreateHatchBitmap(HatchPattern paintServer)
    {
        if (paintServer == null)
        {
            throw new ArgumentNullException($"{nameof(paintServer)}");
        }

        // The hatch is always drawn on a fixed 256 × 256 bitmap, and the caller owns the returned
        // bitmap.
        var image = new Bitmap(256, 256);
        using (var graphics = Graphics.FromImage(image))
        {
            using (var brush = new HatchBrush(paintServer.GetHatchStyle(), paintServer.GetForegroundColor().ToDrawingColor(), paintServer.GetBackgroundColor().ToDrawingColor()))
            {
                // Clearing to white first makes any transparent part of the hatch colors show white
                // rather than the new bitmap's fully transparent pixels.
                graphics.Clear(Color.White);
                graphics.FillRectangle(brush, 0, 0, image.Width, image.Height);
            }
        }

        return image;
    }

    /// <summary>
    /// Converts a pattern paint to a grayscale bitmap.
    /// </summary>
    /// <param name="paintServer">Pattern paint server.</param>
    /// <returns>Gray scale bitmap.</returns>
    public static Bitmap CreateTextureBitmap(TextureBrushModel paintServer)
    {
        if (paintServer == null)
        {
            throw new ArgumentNullException($"{nameof(paintServer)}");
        }

        // The output bitmap takes the decoded image's size. The brush then draws that image once
        // across it, with the remap table and wrap mode applied.
        using (var rasterImage = ImageConversions.FromBytes(paintServer.GetImageBytes()))
        {
            var bmp = new Bitmap(rasterImage.Width, rasterImage.Height);
            using (var graphics = Graphics.FromImage(bmp))
            using (var brush = GetPatternBrush(rasterImage, paintServer))
            {
                graphics.FillRectangle(brush, 0, 0, rasterImage.Width, rasterImage.Height);
            }

            return bmp;
        }
    }

    /// <summary>
    /// Gets a pattern brush
    /// </summary>
    /// <param name="rasterImage">Raster image</param>
    /// <param name="paintServer">PaintServer</param>
    /// <returns>Texture brush</returns>
    private static TextureBrush GetPatternBrush(System.Drawing.Image rasterImage, TextureBrushModel paintServer)
    {
        using (var imageAttributes = GetRemapImageAttribute(paintServer.GetColorMap()))
        {
            // The texture uses the whole source image, starting at its top-left corner.
            var destRect = new RectangleF(0, 0, rasterImage.Width, rasterImage.Height);

            return new TextureBrush(rasterImage, destRect, imageAttributes)
            {
                WrapMode = paintServer.GetWrapMode()
            };
        }
    }

    /// <summary>
    /// Gets an image attribute for remap colors
    /// </summary>
    /// <param name="remapColors">Remap colors</param>
    /// <returns>Image attribute</returns>
    private static ImageAttributes GetRemapImageAttribute(ArgbColor[] remapColors)
    {
        var imageAttributes = new ImageAttributes();
        // With a null or empty color list, no remap table is set, and colors pass through
        // unchanged.
        if (!IsEmpty(remapColors))
        {
            imageAttributes.SetRemapTable(GetColorMapper(remapColors));
        }

        return imageAttributes;
    }

    /// <summary>
    /// Indicates whether a remap colors is valid or not
    /// </summary>
    /// <param name="remapColors">Remap colors</param>
    /// <returns>True if empty</returns>
    private static bool IsEmpty(ArgbColor[] remapColors)
    {
        // Counts null as empty, so callers need no separate null check.
        return (remapColors == null) || (remapColors.Length == 0);
    }

    /// <summary>
    /// Gets a non-empty color mapper
    /// </summary>
    /// <param name="remapColors">Remap colors</param>
    /// <returns>Color mapper</returns>
    private static ColorMap[] GetColorMapper(ArgbColor[] remapColors)
    {
        // Colors are taken in pairs of old color then new color. An odd trailing color is ignored,
        // e.g. 5 colors give 2 mappings.
        var colorMapTable = new ColorMap[remapColors.Length / 2];
        for (int index = 0; index < colorMapTable.Length; index++)
        {
            colorMapTable[index] = new ColorMap()
            {
                OldColor = remapColors[index * 2].ToDrawingColor(),
                NewColor = remapColors[(index * 2) + 1].ToDrawingColor()
            };
        }

        return colorMapTable;
    }
}
