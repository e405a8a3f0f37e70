/*
 * Reports the count from YfaNGogk's result, or zero when it returns null, capped at vg.Q(143.5);
 * Clone hands a fresh node to JjaNGogyb and returns it.
 */
using System;

internal sealed class CappedNode : CountNode
{
    internal CappedNode() : base(9244) { }
    internal override int JjaNGogab()
    {
        int ab = YfaNGogk() != null ? YfaNGogk().YfaNGogK() : 0;
        int cb = vg.Q(143.5);
        return Math.Min(ab, cb);
    }

    internal override CountSnapshot Clone()
    {
        CountSnapshot jja = new CappedNode();
        JjaNGogyb(jja);
        return jja;
    }
}
