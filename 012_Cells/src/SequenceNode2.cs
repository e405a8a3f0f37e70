/// <summary>
/// Reads nodes through a ContentLocator: Unwrap returns a single node read from it, and Wrap packs
/// all the nodes it reads into a DerSequence.
/// </summary>
internal sealed class SequenceNode2 : ItemSource2, CurrentItem
{
    private readonly ContentLocator locator;

    internal SequenceNode2(ContentLocator locator)
    {
        this.locator = locator;
    }

    public CurrentItem Unwrap()
    {
        return locator.ReadNode();
    }

    public Asn1Object Wrap()
    {
        return new DerSequence(locator.ReadAllNodes());
    }
}
