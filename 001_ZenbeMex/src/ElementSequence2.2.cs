/// <summary>
/// Pairs a ByteBuffer3 with the AlgorithmIdentifier2 it was built for and serves them as an
/// attribute source: the count comes from the buffer, items from a new ElementIterator over it, and
/// the value is a fresh PairedWrapper of the identifier. CreateFromName resolves a name to an
/// identifier before Create builds the buffer through ElementFactory.
/// </summary>
internal sealed class ElementSequence2 : IAttributeSource
{
    private readonly ByteBuffer3 buffer;
    private readonly AlgorithmIdentifier2 identifier;

    public ElementSequence2(ByteBuffer3 buffer, AlgorithmIdentifier2 identifier)
    {
        this.buffer = buffer;
        this.identifier = identifier;
    }

    public static ElementSequence2 Create(AlgorithmIdentifier2 identifier)
    {
        return new ElementSequence2(ElementFactory.aruc(identifier), identifier);
    }

    public static ElementSequence2 CreateFromName(string name)
    {
        return Create(ElementFactory.arue(name));
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetValue()
    {
        return new PairedWrapper(this.identifier);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        return buffer.aaop();
    }

    public IElementSource<ElementNode> GetItems()
    {
        return new ElementIterator(this.buffer);
    }
}
