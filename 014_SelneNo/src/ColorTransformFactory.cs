/*
 * Picks a color transform from the layer's mask data and from which of the keys -1, -2 and -3
 * appear in the block dictionary, and passes the matching byte arrays on. When there is no mask
 * data and no key -1, the base class itself is returned.
 */
using System.Collections.Generic;

internal class ColorTransformFactory
{
    public static ColorTransformFactory Create(PsdLayer layer, Dictionary<int, byte[]> imageResourceBlocks)
    {
        bool hasTransparency = imageResourceBlocks.ContainsKey(-1);
        ImageSegment layerMaskData = layer.GetLayerMaskData();
        if (layerMaskData != null)
        {
            // With mask data, key -2 and no key -3: key -1 selects a MaskPixelLoader over blocks
            // -1 and -2, otherwise a MaskSampler over block -2.
            if (imageResourceBlocks.ContainsKey(-2) && !imageResourceBlocks.ContainsKey(-3))
            {
                if (hasTransparency)
                {
                    return new MaskPixelLoader(imageResourceBlocks[-1], imageResourceBlocks[-2], layerMaskData);
                }
                else if (!imageResourceBlocks.ContainsKey(-3))
                {
                    return new MaskSampler(imageResourceBlocks[-2], layerMaskData);
                }
            }
            // When key -3 is present, block -2 still wins over -3 for the single-block
            // MaskSampler. An AlphaMaskSampler gets all three blocks only when -1 and -2 are both
            // present.
            if (imageResourceBlocks.ContainsKey(-3))
            {
                if (hasTransparency)
                {
                    if (imageResourceBlocks.ContainsKey(-2))
                    {
                        return new AlphaMaskSampler(imageResourceBlocks[-1], imageResourceBlocks[-2], imageResourceBlocks[-3], layerMaskData);
                    }
                    else return new MaskPixelLoader(imageResourceBlocks[-1], imageResourceBlocks[-3], layerMaskData);
                }
                else
                {
                    if (imageResourceBlocks.ContainsKey(-2))
                    {
                        return new MaskSampler(imageResourceBlocks[-2], layerMaskData);
                    }
                    else return new MaskSampler(imageResourceBlocks[-3], layerMaskData);
                }
            }
        }
        if (hasTransparency)
            return new BigEndianReader6(imageResourceBlocks[-1]);

        return new ColorTransformFactory();
    }

    /// <summary>
    /// Returns 0xFF000000 whatever r, g and b are. unchecked is needed because that literal exceeds
    /// int.MaxValue and must wrap to a negative int.
    /// </summary>
    public virtual int GetBackgroundColor(int r, int g, int b)
    {
        return unchecked((int)0xFF000000);
    }
}
