internal sealed class BgmCollection : ElementList<StyleBlock>
{
    internal BgmCollection()
        : base(0)
    {
    }
}
