/*
 * Applies raster effect filters to images and PSD layers. A PsdRasterImage gets clones of the
 * effects added to its smart object's effect list, while other raster images have their ARGB
 * pixels loaded, passed through each enabled filter in order and saved back. For a layer, the
 * 8-bit mask and the channels with id -2 or -3 are widened to gray ARGB, filtered, reduced back to
 * luminance bytes and stored, with those channels rewritten uncompressed.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Psd;

internal static class PsdLayerEffectsHelper
{
    public static void ApplyEffects(RasterImage image, RasterExportOptions[] effects)
    {
        if (effects == null || effects.Length == 0)
        {
            return;
        }

        // TextLayer, FillBrush and PsdImageBase instances are rejected with ArgumentException
        // before anything is changed.
        EnsureThatLayerImageIsOfTheAllowedType(image);

        if (image is PsdRasterImage psdImage)
        {
            foreach (RasterExportOptions effect in effects)
            {
                psdImage.GetSmartObject().GetEffects().Add(effect.CloneOptions());
            }

            return;
        }

        var data = new ClipRegionData(image.LoadArgb32Pixels(image.Bounds), image.Bounds);
        data = ApplyEffects(data, effects);
        image.SaveArgb32Pixels(data.GetBounds(), data.GetPoints());
    }

    internal static ClipRegionData ApplyEffects(ClipRegionData data, RasterExportOptions[] effects)
    {
        if (effects == null || effects.Length == 0)
        {
            return data;
        }

        foreach (RasterExportOptions effect in effects)
        {
            // Only effects whose GetOptimize is true and for which NullFactory returns a filter
            // are applied; each filter receives the previous filter's output.
            if (effect.GetOptimize())
            {
                ISegmentSource filter = NullFactory.CreateNull(effect);
                if (filter != null)
                {
                    data = filter.Transform(data);
                }
            }
        }

        return data;
    }

    internal static void ApplyEffectsToPsd(PsdLayer layer, RasterExportOptions[] effects)
    {
        if (effects == null || effects.Length == 0)
        {
            return;
        }

        ObjectHeader mask = layer.GetLayerMask();
        var maskData = new ClipRegionData(ExpandGrayToArgb(mask.GetData()), mask.GetBounds());
        maskData = ApplyEffects(maskData, effects);
        mask.SetData(ReduceArgbToGray(maskData.GetPoints()));
        mask.SetBounds(maskData.GetBounds());

        ClipRegionData channelData;
        foreach (PsdChannelData channel in layer.GetChannels())
        {
            if (channel.GetChannelId() == -2 || channel.GetChannelId() == -3)
            {
                // Channel data is wrapped with the mask's bounds as already updated above, and
                // each channel's result bounds are then written to the mask, not the channel.
                channelData = new ClipRegionData(ExpandGrayToArgb(channel.GetSecondaryData()), mask.GetBounds());
                channelData = ApplyEffects(channelData, effects);
                channel.SetSecondaryData(ReduceArgbToGray(channelData.GetPoints()));
                // The filtered bytes also replace the compressed data, and compression is set to
                // Raw to match them.
                channel.SetCompressedData(channel.GetSecondaryData());
                channel.SetCompression(CompressionMethod.Raw);
                mask.SetBounds(channelData.GetBounds());
            }
        }
    }

    private static void EnsureThatLayerImageIsOfTheAllowedType(RasterImage image)
    {
        if ((image is TextLayer) || (image is FillBrush))
        {
            throw new ArgumentException(string.Format(StringTable.GetString(1522731855), image.GetType().Name));
        }

        if (image is PsdImageBase)
        {
            throw new ArgumentException(string.Format(StringTable.GetString(1522731954), image.GetType().Name));
        }
    }

    private static int[] ExpandGrayToArgb(byte[] source)
    {
        var result = new int[source.Length];
        for (var i = 0; i < source.Length; i++)
        {
            byte gray = source[i];
            // Each gray byte becomes an opaque pixel with equal red, green and blue, so 0x80 gives
            // 0xFF808080.
            var argb = (int)(0xff000000 | ((uint)gray << 16) | ((uint)gray << 8) | gray);
            result[i] = argb;
        }

        return result;
    }

    private static byte[] ReduceArgbToGray(int[] source)
    {
        int i;

        const double coefficientRed = 0.2126;
        const double coefficientGreen = 0.7152;
        const double coefficientBlue = 0.0722;
        var grayPixels = new byte[source.Length];

        for (i = 0; i < source.Length; i++)
        {
            int argb = source[i];
            byte red = (byte)(argb >> 16);
            byte green = (byte)(argb >> 8);
            byte blue = (byte)(argb >> 0);
            // Uses Rec. 709 luma weights and ignores alpha; pure red 255 gives 54.2, stored as 54.
            double grayValue = coefficientRed * red + coefficientGreen * green + coefficientBlue * blue;
            // The weights sum to 1, so 255 is exceeded only through floating-point rounding, and
            // the clamp keeps the byte cast in range.
            grayValue = (grayValue > 255) ? 255 : grayValue;
            grayPixels[i] = (byte)grayValue;
        }

        return grayPixels;
    }
}
