/*
 * Turns brush descriptions into System.Drawing bitmaps. CreateHatchBitmap clears a 256 by 256
 * bitmap to white and fills it with a GDI+ HatchBrush built from the hatch style and its fore and
 * back colors. CreateTextureBitmap decodes the stored image bytes and builds a TextureBrush with
 * the brush's wrap mode and an optional color remap table. It then fills a bitmap the size of the
 * image. The caller owns each returned bitmap; the Graphics, brushes, decoded image and
 * ImageAttributes are disposed here.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DrawingColor = System.Drawing.Color;
using DrawingImage = System.Drawing.Image;
using DrawingRectangleF = System.Drawing.RectangleF;

internal static class BitmapBrushFactory
{
    public static Bitmap CreateHatchBitmap(HatchBrush2 hatch)
    {
        if (hatch == null)
            throw new ArgumentNullException(nameof(hatch));

        // The bitmap size is fixed and does not depend on the hatch being drawn.
        var bitmap = new Bitmap(256, 256);

        using (var graphics = Graphics.FromImage(bitmap))
        {
            using (var hatchBrush = new HatchBrush(hatch.GetHatchStyle(), hatch.GetForeBrush().ToDrawingColor(), hatch.GetBackBrush().ToDrawingColor()))
            {
                graphics.Clear(DrawingColor.White);
                graphics.FillRectangle(hatchBrush, 0, 0, bitmap.Width, bitmap.Height);
            }
        }

        return bitmap;
    }
    public static Bitmap CreateTextureBitmap(ImageTextureBrush genericImage)
    {
        if (genericImage == null)
            throw new ArgumentNullException(nameof(genericImage));

        using (var image = ImageConverter.FromByteArray(genericImage.GetImageData()))
        {
            // A new bitmap is drawn and returned because the decoded image is disposed when the
            // enclosing using block ends.
            var bitmap = new Bitmap(image.Width, image.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var textureBrush = GetTextureBrush(image, genericImage))
            {
                graphics.FillRectangle(textureBrush, 0, 0, image.Width, image.Height);
            }

            return bitmap;
        }
    }
    private static TextureBrush GetTextureBrush(DrawingImage image, ImageTextureBrush genericImage)
    {
        // The attributes are disposed once the brush has been built. The brush itself is handed
        // back undisposed for the caller's using block.
        using (var value = GetImageAttributes(genericImage.GetColors()))
        {
            var destinationRectangle = new DrawingRectangleF(0, 0, image.Width, image.Height);
            var brush = new TextureBrush(image, destinationRectangle, value)
            {
                WrapMode = genericImage.GetWrapMode()
            };
            return brush;
        }
    }

    private static ImageAttributes GetImageAttributes(ArgbColor[] sourceColors)
    {
        var destRemapTable = new ImageAttributes();
        // A null or empty color array leaves the attributes without a remap table, so the texture
        // colors pass through unchanged.
        if (!IsEmpty(sourceColors))
        {
            destRemapTable.SetRemapTable(GetAssembledColorMap(sourceColors));
        }

        return destRemapTable;
    }

    private static bool IsEmpty(ArgbColor[] sourceColors)
    {
        return sourceColors == null || sourceColors.Length == 0;
    }

    /// <summary>
    /// Colors are read as consecutive old/new pairs. With 5 entries the result holds 2 maps (0 to 1
    /// and 2 to 3), and the unpaired last color is dropped by the integer division.
    /// </summary>
    private static ColorMap[] GetAssembledColorMap(ArgbColor[] argb)
    {
        var res = new ColorMap[argb.Length / 2];
        for (int i = 0; i < res.Length; i++)
        {
            res[i] = new ColorMap
            {
                OldColor = argb[i * 2].ToDrawingColor(),
                NewColor = argb[i * 2 + 1].ToDrawingColor()
            };
        }

        return res;
    }
}
