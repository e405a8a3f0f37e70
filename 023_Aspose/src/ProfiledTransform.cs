using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Base for resamplers that can post-process a block of pixels through a tile source. SetTransform
/// stores ResizeOptions. When they are set, ApplyProfileLookup builds a tile source from the
/// options' boundary mode, has it produce entries for the region, and copies each entry's pixels
/// back into the caller's array, which is changed in place and returned.
/// </summary>
internal abstract class ProfiledTransform : ResamplerBase
{
    private ResizeOptions options;

    public ProfiledTransform(int left, int top, int width, int height, IRegionMapper mapper, MemoryBudget budget) : base(left, top, width, height, mapper, budget)
    {
    }

    public ResizeOptions GetTransform()
    {
        return this.options;
    }

    public void SetTransform(ResizeOptions options)
    {
        this.options = options;
    }

    protected int[] ApplyProfileLookup(ImageRegion region, int[] pixels, Extent sourceExtent, Extent targetExtent)
    {
        // No options, or no tile source for the boundary mode, returns the pixels untouched.
        if (this.GetTransform() == null)
        {
            return pixels;
        }
        else
        {
            TileSource tileSource = (TileSource)CodecBase2.CreateFromMode(this.GetTransform().GetBoundaryMode());
            if (tileSource == null)
            {
                return pixels;
            }
            else
            {
                try
                {
                    tileSource.Filter(this.iyj());
                    ((CodecBase2)tileSource).Options(region);
                    // Entries come from CopyRegion, or from ToEntries when that returns null.
                    System.Collections.Generic.IEnumerable<IndexEntry> entries = tileSource.CopyRegion(region, pixels);
                    if (entries == null)
                    {
                        entries = tileSource.ToEntries();
                    }

                    foreach (IndexEntry entry in entries)
                    {
                        ImageRegion entryRegion = entry.d();
                        // An entry that matches the region's horizontal start n() and row length
                        // c() is contiguous in the target, so one copy of c() * t() values goes in
                        // at its row offset. With entry B() 20, region B() 0 and c() 100, that
                        // copy starts at 2000.
                        if (entryRegion.n() == region.n())
                        {
                            entryRegion = entry.d();
                            if (entryRegion.c() == region.c())
                            {
                                int[] entryPixels = entry.lvf();
                                int sourceIndex = 0;
                                int[] target = pixels;
                                entryRegion = entry.d();
                                int targetIndex = (entryRegion.B() - region.B()) * region.c();
                                entryRegion = entry.d();
                                int rowLength = entryRegion.c();
                                entryRegion = entry.d();
                                System.Array.Copy((Array)entryPixels, sourceIndex, (Array)target, targetIndex, rowLength * entryRegion.t());
                                continue;
                            }
                        }

                        // Otherwise each of the entry's t() rows is copied separately. With region
                        // n() 0, B() 0 and c() 100, and entry n() 10, B() 20 and c() 30, row i
                        // lands at (i + 20) * 100 + 10, so row 0 fills indices 2010..2039.
                        for (int i = 0; i < entry.d().t(); i++)
                        {
                            int[] entryPixels = entry.lvf();
                            int line = i;
                            entryRegion = entry.d();
                            int sourceIndex = line * entryRegion.c();
                            int[] target = pixels;
                            int row = i;
                            entryRegion = entry.d();
                            int rowStart = (row + entryRegion.B() - region.B()) * region.c();
                            entryRegion = entry.d();
                            int targetIndex = rowStart + entryRegion.n() - region.n();
                            entryRegion = entry.d();
                            System.Array.Copy((Array)entryPixels, sourceIndex, (Array)target, targetIndex, entryRegion.c());
                        }
                    }
                }
                finally
                {
                    // The tile source is disposed even when filtering or copying throws.
                    tileSource.Dispose();
                }
                return pixels;
            }
        }
    }
}
