/*
 * Stretches each colour channel's levels so that the lowest used level maps to 0 and the highest
 * to 255, using a histogram supplied by the caller. The constructor builds a lookup table per
 * channel once. Pixel rows and palette colours are then rewritten through that table, with alpha
 * kept.
 */
using System;
using System.Threading.Tasks;

using SelneNo;

internal sealed class LevelsAdjuster : ArgbPixelProcessor2
{
    /// <summary>
    /// Indexed [channel, level], with five channels of 256 levels each. Only channels 1 to 3 are
    /// read when levels are applied.
    /// </summary>
    readonly int[,] histogram, adjustedHistogram, levelMap;

    public LevelsAdjuster(RasterImage image, Rectangle area, int[,] histogram)
        : base(image, area)
    {
        this.histogram = histogram;
        adjustedHistogram = new int[5, 256];
        levelMap = new int[5, 256];

        BuildLevelMap(histogram);
    }

    /// <summary>
    /// Rewrites in place the int array that bmmc returns for each row.
    /// </summary>
    protected override void ProcessPixels(ResultProvider<System.Collections.Generic.IEnumerable<PixelRow>> provider)
    {
        PixelRow row = default(PixelRow);
        foreach (PixelRow item in provider.Invoke())
        {
            row = item;

            int[] pixels = row.bmmc();

            ApplyLevels(pixels);
        }
    }

    /// <summary>
    /// Passes ApplyLevels to PaletteUtils.CopyPalette and assigns the returned palette back to the
    /// image.
    /// </summary>
    protected override void __ndace7b53ef2100cad7c58d12()
    {
        SelneNo.IColorPalette palette = GetRasterImage().Palette;
        GetRasterImage().Palette = PaletteUtils.CopyPalette(palette, (int[] colors) =>
            {
                ApplyLevels(colors);
            });
    }

    void BuildLevelMap(int[,] source)
    {
        if (source == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312930725), StringDecoder.DecodeString(312930744));

        // A channel with no nonzero count is skipped, and its levelMap row stays all zero. A
        // channel with a single used level maps each level to itself.
        for (int channel = 0; channel < 5; channel++)
        {
            int level;
            int minLevel = Int32.MaxValue;
            int index;
            int maxLevel = Int32.MinValue;
            for (level = 0; level < 256; level++)
            {
                if (source[channel, level] > 0)
                {
                    if (level < minLevel)
                        minLevel = level;
                    if (level > maxLevel)
                        maxLevel = level;
                }
            }

            if (minLevel == Int32.MaxValue || maxLevel == Int32.MinValue)
                continue;

            if (minLevel == maxLevel)
            {
                for (index = 0; index < 256; index++)
                {
                    adjustedHistogram[channel, index] = source[channel, index];
                    levelMap[channel, index] = index;
                }
            }
            else
            {
                int mapped;
                // Example: used levels 10 to 95 give a factor of 3.0, so 10 maps to 0, 50 to 120
                // and 95 to 255. Levels outside the range keep a map value of 0.
                double factor = 255.0 / (maxLevel - minLevel);
                for (int value = 0; value < 256; value++)
                {
                    if (value >= minLevel && value <= maxLevel)
                    {
                        mapped = (int)((value - minLevel) * factor);
                        // Counts from each input level are summed into its mapped level.
                        adjustedHistogram[channel, mapped] += source[channel, value];
                        levelMap[channel, value] = mapped;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parallel.For may process indices at the same time, and each iteration reads and writes only
    /// its own element. Table 1 serves red, 2 green and 3 blue, and bits 24 to 31 are kept.
    /// </summary>
    void ApplyLevels(int[] pixels)
    {
        Parallel.For(
            0,
            pixels.Length,
            (index) =>
                {
                    int color = pixels[index];
                    int red = (color >> 16) & 255;
                    int green = (color >> 8) & 255;
                    int blue = (color >> 0) & 255;

                    int newRed = levelMap[1, red];
                    int newGreen = levelMap[2, green];
                    int newBlue = levelMap[3, blue];

                    pixels[index] = (color & unchecked((int)0xff000000)) | (newRed << 16) | (newGreen << 8) | (newBlue << 0);
                });
    }
}
