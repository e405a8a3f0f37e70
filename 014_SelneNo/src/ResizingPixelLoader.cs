/*
 * Base for pixel loaders that can run a resize filter over each loaded area. ApplyResize creates
 * the filter from the resize settings, collects the blocks it produces and writes each block back
 * into the same pixel array it returns.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;
using System;
using System.Collections.Generic;

internal abstract class ResizingPixelLoader : ResampleFilter
{
    private SelneNo.ImageResizeSettings resizeSettings;

    public ResizingPixelLoader(int x, int y, int width, int height, SelneNo.IPartialArgb32PixelLoader loader, MemoryTracker memoryTracker)
      : base(x, y, width, height, loader, memoryTracker)
    {
    }

    public SelneNo.ImageResizeSettings GetResizeSettings() => this.resizeSettings;

    public void SetResizeSettings(SelneNo.ImageResizeSettings settings) => this.resizeSettings = settings;

    protected int[] ApplyResize(Rectangle area, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // With no settings, or when no filter is created for the filter type, the pixels come back
        // unchanged.
        if (this.GetResizeSettings() == null)
            return pixels;
        RegionCachingFilter filter = (RegionCachingFilter)ImageFilter.CreateFilter(this.GetResizeSettings().FilterType);
        if (filter == null)
            return pixels;
        filter.SetOwner(this.GetContext());
        filter.SetBounds(area);
        IEnumerable<PixelBlock> blocks = filter.CopyRegion(area, pixels);
        // When CopyRegion returns null, the filter's cached pixels are copied instead.
        if (blocks == null)
            blocks = filter.GetCachedPixels();
        foreach (PixelBlock block in blocks)
        {
            // pixels is row-major with a stride of area.Width. A block that is flush with the left
            // edge and as wide as the area is copied in a single run starting at its row.
            if (block.GetBounds().Left == area.Left && block.GetBounds().Width == area.Width)
            {
                Array.Copy((Array)block.GetPixels(), 0, (Array)pixels, (block.GetBounds().Top - area.Top) * area.Width, block.GetBounds().Width * block.GetBounds().Height);
            }
            else
            {
                // Other blocks are copied row by row. Example: area Left 10, Top 20, Width 100 and
                // a block at Left 30, Top 25 put the block's row 0 at (25 − 20) × 100 + 30 − 10 =
                // 520 and row 1 at 620.
                for (int index = 0; index < block.GetBounds().Height; ++index)
                    Array.Copy((Array)block.GetPixels(), index * block.GetBounds().Width, (Array)pixels, (index + block.GetBounds().Top - area.Top) * area.Width + block.GetBounds().Left - area.Left, block.GetBounds().Width);
            }
        }
        ((IDisposable)filter).Dispose();
        return pixels;
    }
}
