/// <summary>
/// Builds an ElementItem from ThemeColors2.DefaultForeground and from source.dmov() wrapped through
/// ValueCollection2.FromSingle and ValueWrapper3.cnbw.
/// </summary>
internal sealed class PayloadWrapper2 : ElementItem
{
    public PayloadWrapper2(pxw source)
        : base(ThemeColors2.DefaultForeground, (Asn1Collection)ValueWrapper3.cnbw(ValueCollection2.FromSingle(source.dmov())))
    {
    }
}
