/*
 * Builds a palette by popularity. ApplyPalette splits each ARGB pixel into its channels and adds
 * it to a bucket keyed by ColorBucket.ComputeBucketKey of red, green and blue, so alpha does not
 * affect the key. Buckets persist across calls, so pixels from several calls are counted together.
 * GenerateColors sorts the buckets by their own ordering and takes their colours in that order, up
 * to the requested count. GenerateColors relies on ApplyPalette having run first, since only
 * ApplyPalette creates the dictionary.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class PopularityQuantizer : ColorQuantizer
{
    private Dictionary<int, ColorBucket> colorBuckets;

    protected override ColorQuantizationMethod GetQuantizationMethod()
    {
        return ColorQuantizationMethod.Popularity;
    }

    public override void ApplyPalette(int[] pixels)
    {
        if (colorBuckets == null)
        {
            colorBuckets = new Dictionary<int, ColorBucket>();
        }

        byte red, green, blue;
        foreach (int pixel in pixels)
        {
            byte alpha = (byte)(pixel >> 24);
            red = (byte)(pixel >> 16);
            green = (byte)(pixel >> 8);
            blue = (byte)pixel;
            int key = ColorBucket.ComputeBucketKey(red, green, blue);
            ColorBucket bucket;
            if (colorBuckets.TryGetValue(key, out bucket))
            {
                bucket.Accumulate(alpha, red, green, blue);
            }
            else
            {
                colorBuckets.Add(key, new ColorBucket(alpha, red, green, blue));
            }
        }
    }

    public override int[] GenerateColors(int colorCount)
    {
        ColorBucket current;
        List<ColorBucket> buckets = new List<ColorBucket>(colorBuckets.Count);
        foreach (ColorBucket bucket in colorBuckets.Values)
        {
            current = bucket;
            buckets.Add(current);
        }

        buckets.Sort();
        List<int> colors = new List<int>(256);
        // Requesting 256 colours takes at most 252 from the buckets, which leaves at least four
        // slots for the padding loop below.
        int limit = colorCount == 256 ? colorCount - 4 : colorCount;
        foreach (var bucket in buckets)
        {
            if (colors.Count >= limit)
            {
                break;
            }

            colors.Add(bucket.ToArgb());
        }

        // Short lists are padded with the first colour, so the length always equals colorCount.
        // With no buckets they are padded with zero (transparent black).
        for (int index = colors.Count; index < colorCount; index++)
        {
            colors.Add(colors.Count > 0 ? colors[0] : 0);
        }

        return colors.ToArray();
    }
}
