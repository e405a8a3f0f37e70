/*
 * Both methods pass the text through TextCodec.d and read the colour space via BlockReader2 over a
 * StreamAdapter2, then either hand the bytes over or score blocks against them.
 */
using System;

internal static class StreamProcessor2
{
    internal static void WriteText(ColorSpace3 space, string text)
    {
        TextCodec.d(text, 0);
        byte[] encoded = TextCodec.d(text);
        BlockReader2 reader = new BlockReader2(new StreamAdapter2(space));
        reader.d(encoded);
    }

    internal static int FindBestScore(ColorSpace3 space, string text, int threshold)
    {
        TextCodec.d(text, 0);
        int best, score;
        byte[] encoded = TextCodec.d(text);
        BlockReader2 reader = new BlockReader2(new StreamAdapter2(space));
        best = 0;
        try
        {
            // Stops at the first score reaching threshold; otherwise returns the highest, or 0
            // with no blocks: threshold 10 and scores 3, 7 give 7.
            foreach (byte[] block in reader.mxa())
            {
                score = TextCodec.d(block, encoded);
                if (score >= threshold)
                {
                    return score;
                }
                best = Math.Max(best, score);
            }
        }
        catch (ImageDataException ex)
        {
            // Only failures while reading or scoring blocks are wrapped here.
            throw new ImageDataException(ResourceCache.Lookup(596813372), ex);
        }
        return best;
    }
}
