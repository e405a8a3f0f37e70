/*
 * Reads a binary record table and applies it to a target's value array. Apply keeps a segment for
 * each entry whose value for the given options fails efpr, then, for each target index, sums each
 * kept segment's value at that index times its ajju() factor and combines the sum with the old
 * value through whm.etca.
 */
using System.Collections.Generic;

internal sealed class RecordTable3
{
    private BinaryTable table;
    public RecordTable3()
    {
    }

    public static RecordTable3 Read(EndianBinaryReader d, int e)
    {
        var pos = d.BaseStream.Position;
        var m = new RecordTable3();
        d.ReadInt16();
        d.ReadInt16();

        m.table = BinaryTable.ctek(d, pos, e, (GlyphTable[])null);

        return m;
    }

    public void Apply(WeightTarget d, GlyphOptions e)
    {
        var segments = new System.Collections.Generic.List<GlyphSegment>(this.table.ctem().Length);
        for (int i = 0; i < this.table.ctem().Length; i++)
        {
            var value = this.table.ctem()[i].bzbs().bdot(e);
            if (!MathUtil.efpr(value))
            {
                var segment = this.table.ctek(i, d.dzrb().Length, false);
                segment.ajjr(value);
                segments.Add(segment);
            }
        }

        for (int i = 0; i < d.dzrb().Length; i++)
        {
            var weightedSum = SumWeights(segments, i);
            d.dzrb()[i] = whm.etca(d.dzrb()[i], weightedSum);
        }
    }

    private static double SumWeights(System.Collections.Generic.List<GlyphSegment> d, int e)
    {
        var s = 0d;
        foreach (var segment in d)
        {
            var index = segment.ajjr((ushort)e);
            // A negative index means the segment has nothing for this position, so it adds
            // nothing.
            if (index >= 0)
            {
                s += segment.ajjs()[index] * segment.ajju();
            }
        }
        return s;
    }
}
