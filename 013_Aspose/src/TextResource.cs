/// <summary>
/// Names a resource and whether it is embedded, which is true by default. Each OpenResource call
/// passes both values to ResourceLoader.Open.
/// </summary>
internal sealed class TextResource : ResourceBase
{
    private readonly string name;
    private readonly bool isEmbedded;

    public TextResource(string name) : this(name, true)
    {
    }

    public TextResource(string name, bool isEmbedded)
    {
        this.name = name;
        this.isEmbedded = isEmbedded;
    }

    public string Name => name;

    public override bool IsEmbedded => isEmbedded;

    public override DataSource OpenResource() => ResourceLoader.Open(name, isEmbedded);
}
