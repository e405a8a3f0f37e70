/*
 * Holds a single page reference in a public field marked for serialization.
 */
using Aspose.Rendering;

internal class PageHolder
{
    [Serialized]
    internal GarmenixPage Page;

    public PageHolder()
    {
    }
}
