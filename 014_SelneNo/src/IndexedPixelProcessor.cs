/*
 * Replaces each pixel in a buffer with a palette color, then passes the buffer on to the wrapped
 * loader. For each pixel, the nearest palette index is found, that entry's ARGB color goes through
 * RemapIndex, and the result overwrites the pixel in place. When MemoryMgr.CacheIndexically
 * returns false, results are remembered per input value in a dictionary that persists across
 * calls.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class IndexedPixelProcessor : DitheringPixelLoader
{
    private readonly IPartialArgb32PixelLoader loadHandler;
    private readonly int[] providedArgb32Entries;
    /// <summary>
    /// Maps each input value to its final value; it grows with each distinct input and is never
    /// cleared.
    /// </summary>
    private readonly Dictionary<int, int> cache = [];

    public IndexedPixelProcessor(int width, int height, Rectangle rect, int bufferWidth, IPartialArgb32PixelLoader loadHandler, bool makeTransparent, int alphaThreshold, int argbWhiteLimit)
        : base(width, height, bufferWidth, rect, loadHandler, makeTransparent, alphaThreshold, argbWhiteLimit, null)
    {
        this.loadHandler = loadHandler;
        this.providedArgb32Entries = this.Palette.Argb32Entries;
    }

    public override void Process(Rectangle rect, int[] buffer, Point dst, Point src)
    {
        int length = rect.Width * rect.Height;
        // A limit of zero or less disables the check; over the limit, OutOfMemoryException is
        // thrown before any pixel changes.
        if (BitmapAllocator.GetMaxPixelCount() > 0)
        {
            if (length > BitmapAllocator.GetMaxPixelCount())
            {
                throw new OutOfMemoryException();
            }
        }

        bool fillOnDemand = !MemoryMgr.CacheIndexically();
        for (int i = 0; i < length; i++)
        {
            int inputValue = buffer[i];
            // With makeTransparent set, pixels equal to alphaThreshold keep their input value
            // unchanged.
            if (this.makeTransparent && inputValue == this.alphaThreshold)
            {
                continue;
            }

            if (fillOnDemand)
            {
                if (this.cache.ContainsKey(inputValue))
                {
                    buffer[i] = this.cache[inputValue];
                }
                else
                {
                    // The memoized path finds the index through NearestColorMap, while the other
                    // path asks Palette directly.
                    int color = this.providedArgb32Entries[this.NearestColorMap.GetNearestColorIndex(inputValue)];
                    int actualValue = this.RemapIndex(color);
                    buffer[i] = actualValue;
                    this.cache[inputValue] = actualValue;
                }
            }
            else
            {
                int color = this.providedArgb32Entries[this.Palette.GetNearestColorIndex(inputValue)];
                int actualValue = this.RemapIndex(color);
                buffer[i] = actualValue;
            }
        }

        // The loader receives the same buffer, with the first Width times Height entries now
        // mapped.
        this.loadHandler.Process(rect, buffer, dst, src);
    }
}
