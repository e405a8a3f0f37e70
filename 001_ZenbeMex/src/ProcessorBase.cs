/// <summary>
/// Base for processors holding a ListItem and a LinkContext fixed at construction. Subclasses
/// implement TryProcess, which takes an AttributeSource and returns a bool, and the parameterless
/// Process.
/// </summary>
internal abstract class ProcessorBase
{
    private readonly ListItem item;
    private readonly LinkContext link;

    protected ProcessorBase(ListItem item, LinkContext link)
    {
        this.item = item;
        this.link = link;
    }

    internal ListItem GetContext()
    {
        return this.item;
    }

    internal LinkContext GetOptions()
    {
        return this.link;
    }

    internal abstract bool TryProcess(AttributeSource source);
    internal abstract void Process();
}
