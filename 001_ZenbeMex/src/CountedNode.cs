/// <summary>
/// Yields the count from YfaNGogk's result, or zero when that result is null, with no cap; Clone
/// passes a new CountedNode to JjaNGogyb and returns it.
/// </summary>
internal sealed class CountedNode : CountNode
{
    internal CountedNode() : base(9245) { }
    internal override int JjaNGogab()
    {
        return YfaNGogk() == null ? 0 : YfaNGogk().YfaNGogK();
    }

    internal override CountSnapshot Clone()
    {
        CountSnapshot jja = new CountedNode();
        JjaNGogyb(jja);
        return jja;
    }
}
