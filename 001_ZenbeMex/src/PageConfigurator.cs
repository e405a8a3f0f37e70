/// <summary>
/// Sets a new acq as the ILineSpacing context when ContextBase asks for its defaults.
/// </summary>
internal sealed class PageConfigurator : ContextBase
{
    public PageConfigurator()
    {
    }

    protected override void ConfigureDefaults()
    {
        SetContext((ILineSpacing)new acq());
    }
}
