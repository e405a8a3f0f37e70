/*
 * Mask contract over a RasterImage. It gives size, bounds and selection bounds, and answers
 * opacity queries for each pixel by coordinate. Feathering choices are defined alongside it. Masks
 * are ICloneable, which is why System is imported.
 */
using System;

namespace SelneNo.MagicWand.ImageMasks
{
    public enum FeatheringMode
    {
        None = 0,
        MathematicallyCorrect = 1,
        Adjusted = 2
    }

    public interface IImageMask : ICloneable
    {
        RasterImage Source { get; }

        int Width { get; }

        int Height { get; }

        Rectangle Bounds { get; }

        Rectangle SelectionBounds { get; }

        bool IsOpaque(int x, int y);

        bool IsTransparent(int x, int y);

        byte GetByteOpacity(int x, int y);
    }
}
