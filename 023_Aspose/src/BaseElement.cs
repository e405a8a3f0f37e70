/// <summary>
/// Abstract DirectoryEntry subtype; one constructor takes no parent, the other passes a parent to
/// the base.
/// </summary>
internal abstract class BaseElement : DirectoryEntry
{
    internal BaseElement()
    {
    }

    protected BaseElement(DirectoryEntry parent) : base(parent)
    {
    }
}
