/*
 * Opens a part's content as a MemoryStream by looking up the item's cxjm key in the registry's
 * parts and calling dlmt on the part found.
 */
using System.IO;

internal sealed class StreamProvider : IPartSource
{
    private readonly PackagePartRegistry registry;

    internal StreamProvider(PackagePartRegistry registry)
    {
        this.registry = registry;
    }

    public MemoryStream OpenStream(NamedItem item)
    {
        return this.registry.GetParts()[item.cxjm()].dlmt();
    }
}
