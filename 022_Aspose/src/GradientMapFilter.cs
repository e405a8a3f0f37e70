/*
 * Maps each ARGB pixel of a buffer to a gradient color chosen by its gray level. For a solid
 * gradient the constructor samples the gradient at 256 positions into a lookup table and records
 * which interpolation method is selected. SetRegion turns each pixel in the rectangle into a gray
 * byte using weights and offsets that depend on the method, and replaces the pixel with the table
 * entry. For any other gradient the table stays null and SetRegion leaves the pixels unchanged.
 * The buffer is changed in place.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;

#region Private Class

/// <summary>
/// Represents a class which maps pixels through an existing gradient by their gray level.
/// </summary>
internal sealed class GradientMapFilter : IRegionSetter
{
    private readonly bool interpolationClassic;
    private readonly bool interpolationSmooth;
    private readonly bool interpolationPerceptual;
    /// <summary>
    /// The caller's array itself is kept, and SetRegion writes the mapped colors back into it.
    /// </summary>
    private int[] argbValuesRef;
    private int[] indexesForBlueChannel;

    internal GradientMapFilter(int[] sourceArray, GradientMapSettings settings)
    {
        if (sourceArray == null)
        {
            throw new ArgumentNullException("sourceArray", "New argb array cannot be null");
        }

        this.argbValuesRef = sourceArray;
        if (settings.Gradient is SolidGradient)
        {
            this.interpolationClassic =
                settings.InterpolationMethod == InterpolationMethod.Classic;
            this.interpolationSmooth =
                settings.InterpolationMethod == InterpolationMethod.Smooth;
            this.interpolationPerceptual =
                settings.InterpolationMethod == InterpolationMethod.Perceptual;

            var builder = new GradientEvaluator(settings, 256, 1);
            // One entry per possible gray byte from 0 to 255, so the gray value indexes it
            // directly.
            this.indexesForBlueChannel = new int[256];
            for (int i = 0; i <= 255; i++)
            {
                this.indexesForBlueChannel[i] = builder.GetEstimatedColor(i, 0d);
            }
        }
    }

    /// <summary>
    /// Maps each pixel of the region through the gradient.
    /// </summary>
    /// <param name="rectangle">Rectangle of transformation.</param>
    public void SetRegion(Rectangle rectangle)
    {
        if (this.indexesForBlueChannel == null)
        {
            //gradient is not solid, nothing to do.
            return;
        }

        for (int y = 0; y < rectangle.Height; y++)
        {
            for (int x = 0; x < rectangle.Width; x++)
            {
                // Pixels are addressed relative to the rectangle with a row stride equal to its
                // width; its X and Y are not used, so the buffer must hold just the region.
                int pixelPos = (y * rectangle.Width) + x;
                int rgbValue = this.argbValuesRef[pixelPos];

                byte blueChannelValue = this.GetGrayValueFromRgb(rgbValue);
                this.argbValuesRef[pixelPos] = this.indexesForBlueChannel[blueChannelValue];
            }
        }
    }

    private byte GetGrayValueFromRgb(int value)
    {
        int grayLevelF;

        ColorConverter2.UnpackRgb(value, out byte red, out byte green, out byte blue);
        if (this.interpolationClassic)
        {
            // Classic weights sum to 1 plus an offset of 2: white 255,255,255 gives 257, clamped
            // to 255, and black gives 2.
            int result = (int)Math.Round((0.298 * red) + (0.607 * green) + (0.095 * blue)) + 2;

            if (result < 0)
            {
                result = 0;
            }
            else if (result > 255)
            {
                result = 255;
            }

            return (byte)result;
        }

        // This base sum is used as it is when the method is none of classic, smooth or perceptual.
        grayLevelF = (int)Math.Round((0.297361 * red) + (0.627355 * green) + (0.075285 * blue));
        if (this.interpolationSmooth)
        {
            grayLevelF = grayLevelF - 2;
        }
        else if (this.interpolationPerceptual)
        {
            // Perceptual discards the base sum for its own weights and an offset of 12: white
            // gives 265.2, rounded to 265, minus 12 = 253.
            grayLevelF = ((int)Math.Round((0.3 * red) + (0.63 * green) + (0.11 * blue))) - 12;
        }

        if (grayLevelF < 0)
        {
            grayLevelF = 0;
        }
        else if (grayLevelF > 255)
        {
            grayLevelF = 255;
        }

        return (byte)grayLevelF;
    }
}

#endregion
