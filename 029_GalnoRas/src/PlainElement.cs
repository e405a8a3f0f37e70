/// <summary>
/// Represents an element based on <see cref="DateTimeElement2"/>.
/// </summary>
internal sealed class PlainElement : DateTimeElement2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlainElement"/> class.
    /// </summary>
    public PlainElement()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        // Only the tag differs from DateTimeElement2. As a direct subclass, it passes
        // InteractiveElement's BaseType check.
        return StringTable.Lookup(678599155);
    }
    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new PlainElement();
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
