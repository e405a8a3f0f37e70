/*
 * Applies an opacity mask to a block of ARGB pixels and then passes the block to the wrapped
 * loader. Pixels are visited row by row over area, and area coordinates are used directly as mask
 * coordinates, with pixels beyond the mask cleared.
 */
using System;
using SelneNo;
using SelneNo.MagicWand.ImageMasks;

internal sealed class MaskedPixelLoader : IPartialArgb32PixelLoader {
    private readonly IImageMask mask;
    private readonly IPartialArgb32PixelLoader innerLoader;
    public MaskedPixelLoader(IImageMask wrapper, IPartialArgb32PixelLoader loader) {
        mask = wrapper;
        innerLoader = loader;
    }
    public void Process(Rectangle area, int[] data, Point sourcePoint, Point destPoint) {
        int index = 0;
        int width = mask.Width;
        int height = mask.Height;
        for (int y = area.Top; y < area.Bottom; y++) {
            for (int x = area.Left; x < area.Right; x++) {
                if (y < height && x < width) {
                    data[index] = ApplyMask(mask.GetByteOpacity(x, y), data[index]);
                } else {
                    data[index] = 0;
                }
                index++;
            }
        }
        innerLoader.Process(area, data, sourcePoint, destPoint);
    }
    /// <summary>
    /// A zero mask or zero alpha gives 0, and an opaque pixel takes the mask as its alpha.
    /// Otherwise alpha becomes the smaller of the two, e.g. alpha 200 with mask 128 gives 128.
    /// </summary>
    private static int ApplyMask(byte maskRef, int currVal) {
        if (maskRef == 0) {
            return 0;
        }
        if ((uint)currVal <= 16777215u) {
            return 0;
        }
        if ((uint)currVal >= 4278190080u) {
            return currVal & 16777215 | maskRef << 24;
        }
        maskRef = Math.Min((byte)(currVal >> 24), maskRef);
        return currVal & 16777215 | maskRef << 24;
    }
}
