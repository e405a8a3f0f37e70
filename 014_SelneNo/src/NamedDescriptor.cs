/// <summary>
/// Defines the <see cref="NamedDescriptor" />
/// </summary>
internal sealed class NamedDescriptor : ResourceSerializer
{
    protected string sourceName;

    /// <summary>
    /// The factory and the three numbers go to the base unchanged. sourceName is stored as given.
    /// </summary>
    internal NamedDescriptor(string sourceName, ElementFactory4 factory, uint first, uint second, uint third) : base(factory, first, second, third)
    {
        this.sourceName = sourceName;
    }

    /// <summary>
    /// Gets the source name
    /// </summary>
    public string GetSourceName()
    {
        NamedDescriptor self = this;

        string result = self.sourceName;
        return result;
    }
}
