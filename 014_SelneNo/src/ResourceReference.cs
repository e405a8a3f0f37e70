internal sealed partial class ResourceReference : ValueNodeBase
{
    private readonly ResourceDescriptor descriptor;
    private readonly string name;

    /// <summary>
    /// Forwards props unchanged to the constructor.
    /// </summary>
    internal static ResourceReference Create(ValueBase props)
    {
        return new ResourceReference(props);
    }

    public string GetName()
    {
        return name;
    }

    public ResourceDescriptor GetDescriptor()
    {
        return descriptor;
    }

    /// <summary>
    /// True whenever a name is set; an empty string still counts as named.
    /// </summary>
    public bool HasName()
    {
        return name != null;
    }
}
