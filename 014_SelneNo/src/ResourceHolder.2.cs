/// <summary>
/// Abstract base that keeps the ValueKind2 passed at construction and returns it from GetResource;
/// subclasses must supply ToString.
/// </summary>
internal abstract class ResourceHolder
{
    private readonly ValueKind2 resource;
    public abstract override string ToString();
    protected ResourceHolder(ValueKind2 resource)
        : base()
    {
        this.resource = resource;
    }

    public ValueKind2 GetResource()
    {
        return this.resource;
    }
}
