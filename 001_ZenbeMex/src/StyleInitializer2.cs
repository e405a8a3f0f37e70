/// <summary>
/// Initialize converts eprf()'s result to an indexed entry and passes it to cnhy.
/// </summary>
internal sealed class StyleInitializer2 : BuildStepBase
{
    public StyleInitializer2() : base()
    {
    }

    protected override void Initialize()
    {
        cnhy((IIndexedEntry)NodeConverter.cqfg(eprf()));
    }
}
