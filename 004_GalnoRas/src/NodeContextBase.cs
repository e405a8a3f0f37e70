/// <summary>
/// Base for content providers that keep the SubString given at construction, return it from Source,
/// and leave GetDisplayName to subclasses.
/// </summary>
internal abstract class NodeContextBase : IContentProvider3
{
    private readonly SubString widthFormatter;

    public abstract string GetDisplayName();

    public NodeContextBase(SubString options)
    {
        widthFormatter = options;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SubString Source()
    {
        var result = this.widthFormatter;

        return result;
    }
}
