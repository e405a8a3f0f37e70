/// <summary>
/// Presents an ItemHost as an ItemBase: Length and IsEnabled read the host's fields on each access,
/// while Index returns the bmfb value captured once at construction.
/// </summary>
internal sealed class EntryWrapper : ItemBase
{
    internal EntryWrapper(ItemHost e)
    {
        adxh = e;
        adxi = e.bmfb();
    }

    internal ItemHost GetSource()
    {
        return adxh;
    }

    internal override int Length
    {
        get
        {
            return GetSource().dpiz;
        }
    }

    internal override int Index()
    {
        return adxi;
    }

    internal override bool IsEnabled
    {
        get
        {
            return GetSource().dpje;
        }
    }
}
