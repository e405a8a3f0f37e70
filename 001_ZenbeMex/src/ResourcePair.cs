/// <summary>
/// Takes two successive GetPrevious results from the walker, casting the first to ResourceKey2 and
/// the second to IColumnLayout. SecondaryAt returns null when the second is missing and otherwise
/// builds its result through StructureFactory.awxa.
/// </summary>
internal sealed class ResourcePair
{
    readonly ResourceKey2 primary;

    readonly IColumnLayout secondary;

    public ResourcePair(IParagraphWalker format)
    {
        primary = (ResourceKey2)format.GetPrevious();
        secondary=  (IColumnLayout) format.GetPrevious();
    }

    public ResourceKey2 Primary()
    {
        return primary;
    }
    public IArchiveHolder SecondaryAt(int index)
    {
        if (secondary == null)
            return null;
        return StructureFactory.awxa(secondary, 0);
    }
}
