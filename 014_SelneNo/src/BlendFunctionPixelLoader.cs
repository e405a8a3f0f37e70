/*
 * Applies an EMF blend function to a block of ARGB pixels and writes the result back into the
 * wrapped raster image over the same area. Depending on the alpha format and the constant alpha,
 * each source pixel is either passed through or composited against a fixed backdrop of white
 * colour with zero alpha. Pixels are read row by row through a running index, so argbPixels must
 * hold at least area.Width × area.Height entries. Alpha formats other than the two handled leave
 * the result null, and then nothing is saved.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class BlendFunctionPixelLoader : IPartialArgb32PixelLoader
{
    private readonly RasterImage image;

    private readonly EmfBlendFunction blendFunction;

    public BlendFunctionPixelLoader(RasterImage image, EmfBlendFunction blendArgs)
    {
        this.image = image;
        blendFunction = blendArgs;
    }

    public void Process(Rectangle area, int[] argbPixels, Point pixelsOffset, Point patternOffset)
    {
        int[] result = null;
        if (blendFunction.AlphaFormat == EmfBlendFunction.AlphaFormatEnum.NotTransparency)
        {
            if (blendFunction.SrcConstantAlpha == 255)
            {
                // Full constant alpha with no per-pixel alpha changes nothing, so the input array
                // is saved as is.
                result = argbPixels;
            }
            else
            {
                result = new int[area.Width * area.Height];
                // Each channel becomes src × k + backdrop × (1 − k). Example: SrcConstantAlpha 128
                // gives k ≈ 0.502; a source red of 0 yields 0 + 255 × 0.498 ≈ 127, and a source
                // alpha of 255 yields 128.
                float constantAlpha = blendFunction.SrcConstantAlpha / 255f;
                int index = 0;
                for (int i = 0; i < area.Height; i++)
                {
                    for (int j = 0; j < area.Width; j++)
                    {
                        int blue = 255;
                        int green = 255;
                        int red = 255;
                        int alpha = 0;
                        int pixel = argbPixels[index];
                        int srcBlue = pixel & 0xFF;
                        int srcGreen = (pixel >> 8) & 0xFF;
                        int srcRed = (pixel >> 16) & 0xFF;
                        int srcAlpha = (pixel >> 24) & 0xFF;
                        red = (byte)((float)srcRed * constantAlpha + (float)red * (1.0 - constantAlpha));
                        green = (byte)((float)srcGreen * constantAlpha + (float)green * (1.0 - constantAlpha));
                        blue = (byte)((float)srcBlue * constantAlpha + (float)blue * (1.0 - constantAlpha));
                        alpha = (byte)((float)srcAlpha * constantAlpha + (float)alpha * (1.0 - constantAlpha));
                        // Packs the channels back with alpha in the top byte, then red, green and
                        // blue.
                        result[index] = alpha << 24 | red << 16 | green << 8 | blue;
                        index++;
                    }
                }
            }
        }
        else if (blendFunction.AlphaFormat == EmfBlendFunction.AlphaFormatEnum.AC_SRC_ALPHA)
        {
            result = new int[area.Width * area.Height];
            if (blendFunction.SrcConstantAlpha == 255)
            {
                int index = 0;
                for (int i = 0; i < area.Height; i++)
                {
                    for (int j = 0; j < area.Width; j++)
                    {
                        int blue = 255;
                        int green = 255;
                        int red = 255;
                        int alpha = 0;
                        int pixel = argbPixels[index];
                        int srcBlue = pixel & 0xFF;
                        int srcGreen = (pixel >> 8) & 0xFF;
                        int srcRed = (pixel >> 16) & 0xFF;
                        int srcAlpha = (pixel >> 24) & 0xFF;
                        // Source channels are treated as already scaled by their alpha, so each
                        // result is src + (1 − srcAlpha/255) × backdrop. Example: red 100 with
                        // alpha 128 gives 100 + 0.498 × 255 ≈ 227, while alpha 128 stays 128 over
                        // the zero backdrop.
                        float srcAlphaFactor = (float)srcAlpha / 255f;
                        red = (byte)((float)srcRed + (1.0 - srcAlphaFactor) * (float)red);
                        green = (byte)((float)srcGreen + (1.0 - srcAlphaFactor) * (float)green);
                        blue = (byte)((float)srcBlue + (1.0 - srcAlphaFactor) * (float)blue);
                        alpha = (byte)((float)srcAlpha + (1.0 - srcAlphaFactor) * (float)alpha);
                        result[index] = alpha << 24 | red << 16 | green << 8 | blue;
                        index++;
                    }
                }
            }
            else
            {
                float constantAlpha = (float)blendFunction.SrcConstantAlpha / 255f;
                int index = 0;
                for (int i = 0; i < area.Height; i++)
                {
                    for (int j = 0; j < area.Width; j++)
                    {
                        int blue = 255;
                        int green = 255;
                        int red = 255;
                        int alpha = 0;
                        int pixel = argbPixels[index];
                        int srcBlue = pixel & 0xFF;
                        int srcGreen = (pixel >> 8) & 0xFF;
                        int srcRed = (pixel >> 16) & 0xFF;
                        int srcAlpha = (pixel >> 24) & 0xFF;
                        // The constant alpha first scales all four source channels, and the scaled
                        // alpha then drives the same composite as the branch above.
                        srcRed = (byte)((float)srcRed * constantAlpha);
                        srcGreen = (byte)((float)srcGreen * constantAlpha);
                        srcBlue = (byte)((float)srcBlue * constantAlpha);
                        srcAlpha = (byte)((float)srcAlpha * constantAlpha);
                        float srcAlphaFactor = (float)srcAlpha / 255f;
                        red = (byte)((float)srcRed + (1.0 - srcAlphaFactor) * (float)red);
                        green = (byte)((float)srcGreen + (1.0 - srcAlphaFactor) * (float)green);
                        blue = (byte)((float)srcBlue + (1.0 - srcAlphaFactor) * (float)blue);
                        alpha = (byte)((float)srcAlpha + (1.0 - srcAlphaFactor) * (float)alpha);
                        result[index] = alpha << 24 | red << 16 | green << 8 | blue;
                        index++;
                    }
                }
            }
        }

        // Null here means an alpha format this loader does not handle.
        if (result != null)
        {
            image.SaveArgb32Pixels(area, result);
        }
    }
}
