/*
 * Filters a GIF block array down to its frame blocks, keeping their order; an input without frames
 * yields an empty array.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

internal static class GifFrameExtractor
{
    public static GifFrameBlock[] ExtractFrameBlocks(IGifBlock[] blocks)
    {
        List<GifFrameBlock> frames = new List<GifFrameBlock>();
        foreach (IGifBlock block in blocks)
        {
            // Null entries and blocks of other types both give null here and are skipped.
            GifFrameBlock frame = block as GifFrameBlock;
            if (frame != null)
            {
                frames.Add(frame);
            }
        }

        return frames.ToArray();
    }
}
