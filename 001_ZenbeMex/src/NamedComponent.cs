/// <summary>
/// Base for components with a fixed context and a subclass-supplied name and description; none is
/// optional unless IsOptional is overridden.
/// </summary>
internal abstract class NamedComponent
{
    private readonly sja context;

    internal abstract string GetName();

    internal abstract string GetDescription();

    protected NamedComponent(sja context)
    {
        this.context = context;
    }

    internal sja GetContext()
    {
        return context;
    }

    internal virtual bool IsOptional()
    {
        return false;
    }
}
