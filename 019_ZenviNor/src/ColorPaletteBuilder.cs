/*
 * Builds a color palette from ARGB pixels by counting colors into buckets keyed by
 * ColorAccumulator2.ComputeBucketIndex. The buckets are then sorted by the accumulator's own
 * ordering, and the first entries are taken up to the requested size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor;

internal sealed class ColorPaletteBuilder : ColorQuantizer
{
    // Fields
    private Dictionary<int, ColorAccumulator2> colorBuckets;

    // Methods
    public override IColorPalette BuildPalette(int[] palette, int colorCount)
    {
        this.Prepare(palette);
        return this.GetPalette(colorCount);
    }

    public override void Prepare(int[] paletteData)
    {
        base.Prepare(paletteData);
        // The dictionary is created once and never cleared, so calling Prepare more than once adds
        // to the counts from earlier calls.
        if (this.colorBuckets == null)
        {
            this.colorBuckets = new Dictionary<int, ColorAccumulator2>();
        }
        int[] numArray = paletteData;
        for (int i = 0; i < numArray.Length; i++)
        {
            int argb = numArray[i];
            byte alpha = (byte)(argb >> 0x18);
            byte red = (byte)(argb >> 0x10);
            byte green = (byte)(argb >> 8);
            byte blue = (byte)argb;
            int hashKey = ColorAccumulator2.ComputeBucketIndex(red, green, blue);
            ColorAccumulator2 color = null;
            if (this.colorBuckets.TryGetValue(hashKey, out color))
            {
                color.Add(alpha, red, green, blue);
                continue;
            }
            this.colorBuckets.Add(hashKey, new ColorAccumulator2(alpha, red, green, blue));
        }
    }

    public override IColorPalette GetPalette(int requiredCount)
    {
        List<ColorAccumulator2> list = new List<ColorAccumulator2>();
        foreach (ColorAccumulator2 accumulator in this.colorBuckets.Values)
        {
            list.Add(accumulator);
        }
        list.Sort();
        List<int> list2 = new List<int>();
        // When 256 colors are requested, only 252 are taken from the buckets, and the last four
        // slots are filled by the padding loop below. Any other count is used as given.
        int num = (requiredCount == 0x100) ? (requiredCount - 4) : requiredCount;
        foreach (ColorAccumulator2 accumulator in list)
        {
            if (list2.Count >= num)
            {
                break;
            }
            list2.Add(accumulator.ToColor());
        }
        // Pads to the required count by repeating the first colour, or zero (transparent black)
        // when no buckets exist.
        for (int i = list2.Count; i < requiredCount; i++)
        {
            list2.Add(list2.Count > 0 ? list2[0] : 0);
        }
        return new ColorPalette(list2.ToArray(), false);
    }
}
