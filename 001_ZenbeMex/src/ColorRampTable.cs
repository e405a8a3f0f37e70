/*
 * Turns a numeric index into a color by looking it up in a table of precomputed Vector4 entries.
 * LoadFromStream and LoadFromText both feed LoadEntries, which reads raw component values through
 * a callback, converts them with the base color map and stores entries 0 through maxIndex.
 * ToVector4 rounds and clamps an incoming value to that range before the lookup. BuildGradient
 * wraps the bit-depth value ranges from BuildRanges for a ColorGradient.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

/// <summary>
/// Maps an index to a color taken from a ramp of precomputed entries.
/// </summary>
internal sealed partial class ColorRampTable : ColorMapBase
{
    private readonly long maxIndex;
    private readonly IDictionary<int, Vector4> entries;

    /// <summary>
    /// Uses only the first value, rounded with Math.Round's default to-even rule and clamped to
    /// 0..maxIndex: 2.6 gives 3, 2.5 gives 2, -1.2 gives 0. An index with no stored entry yields
    /// the all-zero default vector.
    /// </summary>
    internal override Vector4 ToVector4(SpanView<float> values)
    {
        int index = (int)Math.Round((double)values[0]);
        if (index < 0)
        {
            index = 0;
        }

        if (index > maxIndex)
        {
            index = (int)maxIndex;
        }

        if (entries.ContainsKey(index))
        {
            return entries[index];
        }

        return default(Vector4);
    }

    internal override ColorGradient BuildGradient(int bitsPerComponent)
    {
        BitmapSourceBase[] ranges = BuildRanges(bitsPerComponent);
        Filter<BitmapSourceBase> filter = (Filter<BitmapSourceBase>)ranges;
        CollectionProvider provider = new CollectionProvider(in filter);
        return new ColorGradient(bitsPerComponent, provider);
    }

    private FloatValue[] BuildRanges(int bitsPerComponent)
    {
        float min = 0f;
        // Gives three min/max pairs; max is 2^bits - 1, so 8 bits gives 0..255; with a single
        // entry (maxIndex 0) every bound collapses to entry 0's X clamped to a byte, which needs
        // entry 0 to be present.
        float max = (float)Math.Pow(2d, (double)bitsPerComponent) - 1f;
        if (maxIndex == 0L)
        {
            max = min = ColorMapBase.ClampToByte(entries[0].X);
        }

        return new FloatValue[] { new FloatValue(min), new FloatValue(max), new FloatValue(min), new FloatValue(max), new FloatValue(min), new FloatValue(max) };
    }

    private void LoadFromStream(ColorMapBase baseMap, ByteReader3 reader)
    {
        StreamRampCapture capture = new StreamRampCapture();
        capture.reader = reader;
        // The reader is rewound to position 0 so reading always starts at the beginning of the
        // stream.
        capture.reader.SetPosition(0L);
        LoadEntries(baseMap, new Func<int>(capture.ReadNext));
    }

    private void LoadFromText(ColorMapBase baseMap, BomString source)
    {
        ListRampCapture capture = new ListRampCapture();
        capture.source = source;
        capture.index = 0;
        capture.current = capture.source.GetText();
        LoadEntries(baseMap, new Func<int>(capture.ReadNext));
    }

    private void LoadEntries(ColorMapBase baseMap, Func<int> readNext)
    {
        // One buffer is reused for every entry; when readNext returns -1 the component loop stops,
        // and components not read keep whatever the buffer held before.
        float[] values = new float[(int)baseMap.ComponentCount];
        // The bound is inclusive, so maxIndex 255 loads 256 entries, each remapped in place by the
        // base map and then converted to a color.
        for (int entry = 0; entry <= maxIndex; entry++)
        {
            int component, value;
            for (component = 0; component < baseMap.ComponentCount; component++)
            {
                value = readNext();
                if (value == -1)
                {
                    break;
                }

                values[component] = value;
            }

            baseMap.RemapInPlace((SpanView<float>)values);
            Vector4 color = baseMap.ToVector4((SpanView<float>)values);
            entries[entry] = color;
        }
    }

    private sealed partial class StreamRampCapture
    {
        public ByteReader3 reader;
    }

    private sealed partial class ListRampCapture
    {
        public int index;
        public string current;
        public BomString source;
    }
}
