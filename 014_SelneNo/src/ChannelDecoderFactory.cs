/*
 * Chooses a decoder for a layer from a color table keyed by the ids -1, -2 and -3. When the layer
 * has a mask, it returns one of several derived samplers. Otherwise it returns a ByteDataSource or
 * a plain instance. The base GetDefaultColor ignores its arguments and returns opaque black.
 */
using System.Collections.Generic;

internal class ChannelDecoderFactory
{

    public ChannelDecoderFactory()
    {
    }


    /// <summary>
    /// Keys -2 and -3 only matter when GetLayerMask is non-null. For example, a mask with keys
    /// {-1,-3} yields a ClippedMaskSampler built from -1 and -3. A null colorTable throws on the
    /// first ContainsKey.
    /// </summary>
    public static ChannelDecoderFactory Create(PsdLayer layer, Dictionary<int, byte[]> colorTable)
    {
        var hasTransparent = colorTable.ContainsKey(-1);
        var madeTransparent = layer.GetLayerMask();
        if (madeTransparent != null)
        {
            // When -2 is present and -3 is absent, having -1 too gives ClippedMaskSampler(-1,-2).
            // Without -1, the result is ShiftedPixelSampler(-2).
            if (colorTable.ContainsKey(-2) && !colorTable.ContainsKey(-3))
            {
                if (hasTransparent)
                {
                    return new ClippedMaskSampler(colorTable[-1], colorTable[-2], madeTransparent);
                }

                if (!colorTable.ContainsKey(-3))
                {
                    return new ShiftedPixelSampler(colorTable[-2], madeTransparent);
                }
            }

            // When -3 is present, -1 and -2 together give AlphaMaskBrush. -1 alone gives
            // ClippedMaskSampler(-1,-3). Without -1, ShiftedPixelSampler prefers -2 over -3.
            if (colorTable.ContainsKey(-3))
            {
                if (hasTransparent)
                {
                    if (colorTable.ContainsKey(-2))
                    {
                        return new AlphaMaskBrush(
                            colorTable[-1], colorTable[-2], colorTable[-3], madeTransparent);
                    }

                    return new ClippedMaskSampler(colorTable[-1], colorTable[-3], madeTransparent);
                }

                if (colorTable.ContainsKey(-2))
                {
                    return new ShiftedPixelSampler(colorTable[-2], madeTransparent);
                }

                return new ShiftedPixelSampler(colorTable[-3], madeTransparent);
            }
        }

        if (hasTransparent)
        {
            return new ByteDataSource(colorTable[-1]);
        }

        // Reached when there is no -1 entry and either there is no mask or the mask has neither -2
        // nor -3.
        return new ChannelDecoderFactory();
    }

    public virtual int GetDefaultColor(int index, int offset, int count)
    {
        // -16777216 == 0xFF000000 in ARGB
        return -16777216;
    }
}
