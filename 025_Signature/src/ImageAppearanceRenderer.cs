/*
 * Applies an image appearance's brightness, contrast and gamma to a signature image and returns it
 * as PNG in a new memory stream. It returns null without reading the input when there is no
 * ImageAppearance or it reports no tone adjustment.
 */
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Options;

/// <summary>
/// Applies brightness, contrast and gamma of the image appearance to the signature image
/// </summary>
internal sealed class ImageAppearanceRenderer : ImageEffectBase
{
    public ImageAppearanceRenderer()
    {
    }

    public Stream ApplyAppearance(SignOptions options, Stream dataStream) 
    {
        var imageAppearance = options.Appearance as ImageAppearance;
        Stream result = null;
        if ((imageAppearance != null)&&(imageAppearance.HasToneAdjustment())){
            // Brightness uses 1 as neutral, and subtracting one turns it into the additive offset
            // in the matrix. A value of 1.2 adds 0.2 to each of red, green and blue, while 1 adds
            // nothing.
            var brightness = imageAppearance.Brightness - 1;
            var contrast = imageAppearance.Contrast;
            var gammaCorrection = imageAppearance.GammaCorrection;
            result = new MemoryStream();
            using (var image = ImageConverter.RotateFlip(System.Drawing.Image.FromStream(dataStream)))
            using (var sourceBitmap = new System.Drawing.Bitmap(image))
            using (var newBitmap = new System.Drawing.Bitmap(image))
            {
                // Contrast scales the three colour channels on the diagonal, alpha stays at 1, and
                // the last row adds the brightness offset after scaling.
                var colorMatrix = new ColorMatrix(
                new[]
                                    {
                                        new[] { contrast, 0, 0, 0, 0 },
                                        new[] { 0f, contrast, 0, 0, 0 },
                                        new[] { 0f, 0f, contrast, 0, 0 },
                                        new[] { 0f, 0f, 0f, 1f, 0f },
                                        new[] { brightness, brightness, brightness, 0, 1f }
                                    });
                using (var imageAttributes = new ImageAttributes())
                {
                    imageAttributes.ClearColorMatrix();
                    imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default,
                        ColorAdjustType.Bitmap);
                    imageAttributes.SetGamma(gammaCorrection, ColorAdjustType.Bitmap);
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newBitmap))
                    {
                        g.DrawImage(sourceBitmap, new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height),
                            0, 0, sourceBitmap.Width, sourceBitmap.Height,
                            System.Drawing.GraphicsUnit.Pixel, imageAttributes);
                    }
                }
                // Saving leaves the stream positioned at its end, so a reader must rewind it
                // first.
                newBitmap.Save(result, ImageFormat.Png);
            }
        }
        return result;
    }

}
