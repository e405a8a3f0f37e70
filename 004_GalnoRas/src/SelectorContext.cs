internal sealed partial class SelectorContext
{
    private readonly IObjectHolder holder;
    private readonly SelectorResolver resolver;

    internal SelectorContext(IObjectHolder holder)
    {
        // this.holder is still null while auha runs.
        resolver = auha(holder);
        this.holder = holder;
    }
}
