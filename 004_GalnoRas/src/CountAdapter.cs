/*
 * Returns the count that arub() reports for this item's Source().
 */
using ZenbeMex;

internal sealed class CountAdapter : SourceNamedItem
{
    public int GetCount()
    {
        return Source().arub();
    }
}
