/// <summary>
/// Refers to a resource either directly as a TriangleCollection or by name, and the isObject flag
/// records which form was used.
/// </summary>
internal sealed class ResourceRef
{
    public ResourceRef(TriangleCollection d, bool e, string x)
    {
        this.resource = d;
        this.isObject = e;
        this.name = x;
    }

    /// <summary>
    /// Object form: isObject is true and name is null.
    /// </summary>
    public static ResourceRef FromResource(TriangleCollection d)
    {
        return new ResourceRef(d, true, null);
    }

    /// <summary>
    /// Name form: isObject is false and resource is null.
    /// </summary>
    public static ResourceRef FromName(string d)
    {
        return new ResourceRef(null, false, d);
    }

    public TriangleCollection GetResource()
    {
        return this.resource;
    }

    public bool GetIsObject()
    {
        return this.isObject;
    }

    public string GetName()
    {
        return this.name;
    }

    private readonly TriangleCollection resource;

    private readonly bool isObject;

    private readonly string name;
}
