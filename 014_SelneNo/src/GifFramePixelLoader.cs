/*
 * Feeds one GIF frame's palette-index data to an ARGB32 pixel loader. Process takes the frame's
 * palette, turns the transparent palette entry into 0, and wraps the raw indices, palette and
 * target loader in an IndexedPixelFeeder, which RectangleTiler then drives over the image bounds.
 * The overload that takes LoadOptions cannot be used and throws.
 */
using System;
using SelneNo;
internal sealed class GifFramePixelLoader : SelneNo.IPartialRawDataLoader
{
    private readonly SelneNo.IPartialArgb32PixelLoader partialPixelLoader;
    private readonly GifFrameLoader frameLoader;
    private readonly Rectangle imageBounds;
    private SelneNo.LoadOptions loadOptions;
    public GifFramePixelLoader(Rectangle imageBounds, GifFrameLoader block, SelneNo.IPartialArgb32PixelLoader partialPixelLoader)
    {
        this.imageBounds = imageBounds;
        frameLoader = block;
        this.partialPixelLoader = partialPixelLoader;
    }
    public void Process(Rectangle bounds, byte[] rawData, Point startPoint, Point sourceInc)
    {
        GifFrameLoader block = frameLoader;
        SelneNo.FileFormats.Gif.Blocks.GifFrameBlock frame = block.GetFrame();
        int entryIndex;
        int[] palette = block.GetPalette().Argb32Entries;
        int? transparentIndex = frame.dmrd();
        if (transparentIndex.HasValue)
        {
            entryIndex = transparentIndex.GetValueOrDefault();
            if (entryIndex >= 0 && entryIndex < palette.Length)
            {
                // An in-range transparent index becomes ARGB 0, so its alpha is zero.
                palette[entryIndex] = 0;
            }
            else
            {
                // An index past the end grows the palette to GeometryMath.NextPowerOfTwo(index +
                // 1) entries instead. For example, index 5 with 4 entries asks for
                // NextPowerOfTwo(6). Array.Resize zero-fills the added slots, so the transparent
                // entry also reads as 0 once it is covered.
                Array.Resize(ref palette, GeometryMath.NextPowerOfTwo(entryIndex + 1));
            }
        }
        IndexedPixelFeeder loader = new IndexedPixelFeeder(rawData, bounds, palette, partialPixelLoader, block.GetFrame().dobu());
        RectangleTiler.ProcessRegion(imageBounds, loader, block.GetOptions());
    }
    public void Process(Rectangle bounds, byte[] rawData, Point startPoint, Point sourceInc, SelneNo.LoadOptions loadOptions)
    {
        throw new NotSupportedException();
    }
}
