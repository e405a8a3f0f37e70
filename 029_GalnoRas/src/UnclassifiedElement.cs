/// <summary>
/// Represents an element based on <see cref="SectioningNodeBase"/>.
/// </summary>
internal sealed class UnclassifiedElement : SectioningNodeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnclassifiedElement"/> class.
    /// </summary>
    public UnclassifiedElement()
    {
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        // Only the tag name differs from SectioningNodeBase; the rest is inherited.
        return StringTable.Lookup(678620342);
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new UnclassifiedElement();
        // A null exclusion list copies every attribute.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
