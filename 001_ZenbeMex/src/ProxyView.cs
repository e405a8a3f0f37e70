/// <summary>
/// Wraps a PageInfo as a PageSourceBase, reading PageCount and IsEnabled from its dpup and dpuu
/// fields on each access, while Revision returns the awty() result captured once at construction.
/// </summary>
internal sealed class ProxyView : PageSourceBase
{
    private readonly PageInfo source;
    private readonly int revision;

    internal ProxyView(PageInfo info)
    {
        source = info;
        revision = info.awty();
    }
    internal PageInfo GetSource()
    {
        return source;
    }
    internal override int PageCount
    {
        get
        {
            return GetSource().dpup;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int Revision()
    {
        return revision;
    }
    internal override bool IsEnabled
    {
        get
        {
            return GetSource().dpuu;
        }
    }
}
