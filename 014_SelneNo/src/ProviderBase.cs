/// <summary>
/// Gives subclasses Provider, an ExclusiveExecutor built once around the ImageSource4 passed to the
/// constructor.
/// </summary>
internal abstract class ProviderBase<T0> : BlockIndex<T0>
{
    protected readonly ExclusiveExecutor<ImageSource4> Provider;

    protected ProviderBase(ImageSource4 outlines)
    {
        this.Provider = new ExclusiveExecutor<ImageSource4>(outlines);
    }
}
