/*
 * Applies an EMF blend function to each block of ARGB32 pixels passed to Process, then writes the
 * blended block back into the wrapped raster image over the same rectangle. The constructor fixes
 * the target image and the blend settings. Each call reads AlphaFormat and SrcConstantAlpha,
 * composes every pixel over a white backdrop with zero alpha, and stores the result with
 * SaveArgb32Pixels.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class AlphaBlendLoader : SelneNo.IPartialArgb32PixelLoader
{
    /// <summary>
    /// Receives every blended block through SaveArgb32Pixels; nothing is read from it here.
    /// </summary>
    private readonly SelneNo.RasterImage image;

    /// <summary>
    /// AlphaFormat picks the formula; SrcConstantAlpha is compared with 255 and divided by 255 to
    /// get a 0..1 weight.
    /// </summary>
    private readonly SelneNo.FileFormats.Emf.Emf.Records.EmfBlendFunction blendFunction;

    public AlphaBlendLoader(SelneNo.RasterImage image, SelneNo.FileFormats.Emf.Emf.Records.EmfBlendFunction blendFunction)
    {
        this.image = image;
        this.blendFunction = blendFunction;
    }

    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // Stays null when AlphaFormat is neither 0 nor AC_SRC_ALPHA, and then nothing is saved.
        int[] result = null;
        SelneNo.FileFormats.Emf.Emf.Records.EmfBlendFunction.AlphaFormatEnum alphaFormat = blendFunction.AlphaFormat;
        // Format 0 weights by the constant alpha only. At 255 the caller's own array is saved
        // unchanged, with no copy.
        if (alphaFormat == 0) {
            if (blendFunction.SrcConstantAlpha == 255) {
                result = pixels;
            } else {
                // Pixels are read in row order from index 0, so pixels must hold at least
                // Width*Height entries laid out row by row.
                result = new int[pixelsRectangle.Width * pixelsRectangle.Height];
                float constantAlpha = blendFunction.SrcConstantAlpha / 255f;
                int index = 0;
                for (int y = 0; y < pixelsRectangle.Height; y++) {
                    for (int x = 0; x < pixelsRectangle.Width; x++) {
                        // Backdrop is white with zero alpha, and each channel becomes source*ca +
                        // backdrop*(1-ca). With SrcConstantAlpha 0, ca is 0, so every pixel
                        // becomes RGB 255 with alpha 0.
                        int blue = 255;
                        int green = 255;
                        int red = 255;
                        int alpha = 0;
                        int pixel = pixels[index];
                        // Unpacks ARGB32: blue in bits 0-7, green in 8-15, red in 16-23, alpha in
                        // 24-31.
                        int sourceBlue = pixel & 255;
                        int sourceGreen = pixel >> 8 & 255;
                        int sourceRed = pixel >> 16 & 255;
                        int sourceAlpha = pixel >> 24 & 255;
                        // The byte casts drop any fractional part of each blended channel.
                        red = (byte)(sourceRed * constantAlpha + red * (1d - constantAlpha));
                        green = (byte)(sourceGreen * constantAlpha + green * (1d - constantAlpha));
                        blue = (byte)(sourceBlue * constantAlpha + blue * (1d - constantAlpha));
                        alpha = (byte)(sourceAlpha * constantAlpha + alpha * (1d - constantAlpha));
                        result[index] = alpha << 24 | red << 16 | green << 8 | blue;
                        index++;
                    }
                }
            }
        } else if (alphaFormat == SelneNo.FileFormats.Emf.Emf.Records.EmfBlendFunction.AlphaFormatEnum.AC_SRC_ALPHA) {
            result = new int[pixelsRectangle.Width * pixelsRectangle.Height];
            if (blendFunction.SrcConstantAlpha == 255) {
                int index = 0;
                for (int y = 0; y < pixelsRectangle.Height; y++) {
                    for (int x = 0; x < pixelsRectangle.Width; x++) {
                        int blue = 255;
                        int green = 255;
                        int red = 255;
                        int alpha = 0;
                        int pixel = pixels[index];
                        int sourceBlue = pixel & 255;
                        int sourceGreen = pixel >> 8 & 255;
                        int sourceRed = pixel >> 16 & 255;
                        int sourceAlpha = pixel >> 24 & 255;
                        // Example: source alpha 255 gives a = 1, so the pixel is kept as it is.
                        // Source alpha 0 gives a = 0, so red 0 becomes 0 + 255 = 255 and alpha
                        // stays 0.
                        float alphaRatio = sourceAlpha / 255f;
                        red = (byte)(sourceRed + (1d - alphaRatio) * red);
                        green = (byte)(sourceGreen + (1d - alphaRatio) * green);
                        blue = (byte)(sourceBlue + (1d - alphaRatio) * blue);
                        alpha = (byte)(sourceAlpha + (1d - alphaRatio) * alpha);
                        result[index] = alpha << 24 | red << 16 | green << 8 | blue;
                        index++;
                    }
                }
            } else {
                // Below 255, the constant alpha first scales the source colours and alpha, which
                // are then blended as above.
                float constantAlpha = blendFunction.SrcConstantAlpha / 255f;
                int index = 0;
                for (int y = 0; y < pixelsRectangle.Height; y++) {
                    for (int x = 0; x < pixelsRectangle.Width; x++) {
                        int blue = 255;
                        int green = 255;
                        int red = 255;
                        int alpha = 0;
                        int pixel = pixels[index];
                        int sourceBlue = pixel & 255;
                        int sourceGreen = pixel >> 8 & 255;
                        int sourceRed = pixel >> 16 & 255;
                        int rawAlpha = pixel >> 24 & 255;
                        sourceRed = (byte)(sourceRed * constantAlpha);
                        sourceGreen = (byte)(sourceGreen * constantAlpha);
                        sourceBlue = (byte)(sourceBlue * constantAlpha);
                        // The scaled alpha, not the raw one, sets the backdrop weight. Raw alpha
                        // 255 with SrcConstantAlpha 0 scales to 0, so the pixel becomes white with
                        // alpha 0.
                        byte sourceAlpha = (byte)(rawAlpha * constantAlpha);
                        float alphaRatio = sourceAlpha / 255f;
                        red = (byte)(sourceRed + (1d - alphaRatio) * red);
                        green = (byte)(sourceGreen + (1d - alphaRatio) * green);
                        blue = (byte)(sourceBlue + (1d - alphaRatio) * blue);
                        alpha = (byte)(sourceAlpha + (1d - alphaRatio) * alpha);
                        result[index] = alpha << 24 | red << 16 | green << 8 | blue;
                        index++;
                    }
                }
            }
        }

        if (result != null) {
            image.SaveArgb32Pixels(pixelsRectangle, result);
        }
    }
}
