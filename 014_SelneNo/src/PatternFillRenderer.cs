/*
 * Builds a tiled texture brush from the first raster image of a CMX image fill. The image is
 * recoloured into foreground and background colours, resized with nearest-neighbour sampling, and
 * encoded as PNG bytes. The brush transform scales the tile, applies the fill's own matrix if
 * present, and moves the tile to the crop origin, each step appended in that order. The temporary
 * bitmaps are released on every path, and the raster image's dksf call is always matched by dksg.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using RectangleF = SelneNo.RectangleF;
using SizeF = SelneNo.SizeF;
using Matrix = SelneNo.Matrix;
using Size = System.Drawing.Size;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using InterpolationMode = System.Drawing.Drawing2D.InterpolationMode;
using WrapMode = System.Drawing.Drawing2D.WrapMode;
using MatrixOrder = System.Drawing.Drawing2D.MatrixOrder;

internal sealed class PatternFillRenderer : ImageFillBrush
{
    /// <summary>
    /// The two colours used for the bicolour conversion of the pattern image.
    /// </summary>
    private readonly ArgbColor foregroundColor;
    private readonly ArgbColor backgroundColor;
    public PatternFillRenderer(CmxImageFill fill, Matrix matrix, ArgbColor foreground, ArgbColor background, ResolutionSetting resolution) : base(fill, matrix, resolution)
    {
        this.foregroundColor = foreground;
        this.backgroundColor = background;
    }
    public override BrushBase Crop(RectangleF bounds)
    {
        // A fill with no images yields no brush rather than an error.
        if (imageFill.Images == null || imageFill.Images.Length == 0)
        {
            return null;
        }
        var cmxRasterImage = imageFill.Images[0];
        // dksf is matched by dksg in the outermost finally, so dksg runs even if conversion or
        // resizing throws.
        cmxRasterImage.dksf();
        BrushBase result;
        try
        {
            var image = RasterImageConverter.ToBicolorBitmap(cmxRasterImage, this.foregroundColor.ToDrawingColor(), this.backgroundColor.ToDrawingColor());
            try
            {
                Size size;
                // A relative pattern size multiplies the image's pixel size, so an 8×8 image with
                // factor 2 becomes 16×16. An absolute size is multiplied by the resolution
                // instead, so 0.5 × 300 gives 150 pixels.
                if (imageFill.IsRelative)
                {
                    size = new Size((int)((float)image.Width * imageFill.PatternWidth), (int)((float)image.Height * imageFill.PatternHeight));
                }
                else
                {
                    size = new Size((int)(imageFill.PatternWidth * ajks.HorizontalResolution), (int)(imageFill.PatternHeight * ajks.VerticalResolution));
                }
                var image2 = RasterImageConverter.Resize(image, size, InterpolationMode.NearestNeighbor);
                try
                {
                    SizeF sizeF;
                    // Relative fills scale the brush by the pattern factors directly. Absolute
                    // fills divide the pattern size by the resized pixel size, for example 0.5 /
                    // 150.
                    if (imageFill.IsRelative)
                    {
                        sizeF = new SizeF(imageFill.PatternWidth, imageFill.PatternHeight);
                    }
                    else
                    {
                        sizeF = new SizeF(imageFill.PatternWidth / (float)image2.Width, imageFill.PatternHeight / (float)image2.Height);
                    }
                    using (var memoryStream = new MemoryStream())
                    {
                        image2.Save(memoryStream, ImageFormat.Png);
                        // The brush keeps only the PNG byte array, so both bitmaps can be disposed
                        // when the method returns.
                        var bitmapAsRectangularTextureBrush = new ImageTextureBrush(memoryStream.ToArray(), WrapMode.Tile);
                        bitmapAsRectangularTextureBrush.SetTransform(new Transform2D());
                        bitmapAsRectangularTextureBrush.GetTransform().Scale(sizeF.Width, sizeF.Height, MatrixOrder.Append);
                        if (transform != null)
                        {
                            bitmapAsRectangularTextureBrush.GetTransform().Multiply(DrawingTypeConverter.FromImagingMatrix(transform), MatrixOrder.Append);
                        }
                        // Translating last places the tile grid at the crop bounds' origin after
                        // scaling and the fill matrix have been applied.
                        bitmapAsRectangularTextureBrush.GetTransform().Translate(bounds.X, bounds.Y, MatrixOrder.Append);
                        result = bitmapAsRectangularTextureBrush;
                    }
                    return result;
                }
                finally
                {
                    if (image2 != null) ((IDisposable)image2).Dispose();
                }
            }
            finally
            {
                if (image != null) ((IDisposable)image).Dispose();
            }
        }
        finally
        {
            cmxRasterImage.dksg();
        }
    }
}
