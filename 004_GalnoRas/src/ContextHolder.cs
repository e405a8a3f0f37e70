/// <summary>
/// Keeps one ItemTable reference, which stays null until the setter overload assigns it.
/// </summary>
internal class ContextHolder : ElementLayout
{
    private ItemTable context;

    internal ItemTable Context()
    {
        return context;
    }

    internal void Context(ItemTable value)
    {
        context = value;
    }
}
