/*
 * A special attribute whose name and string form both come from the same resource string;
 * IsSpecial always returns true.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

internal sealed class NullTag : TiffAttributeSet
{
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800791);
    }

    public override bool IsSpecial()
    {
        return true;
    }

    public override string ToString()
    {
        return ToAttributeString(ResourceStrings2.GetString(-922800791));
    }
}
