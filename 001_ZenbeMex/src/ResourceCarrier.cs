/// <summary>
/// An element node that carries one optional ColorConverter4 resource and reports the Resource
/// kind. Equality first requires base equality and then compares the resources with static
/// object.Equals, so two null resources count as equal. The hash XORs in the resource's hash only
/// when a resource is set. CloneWithResources makes a memberwise copy and, when a resource is set,
/// assigns resource.abmo() to the clone.
/// </summary>
internal sealed class ResourceCarrier : ElementNode3
{
    private ColorConverter4 resource;

    public ResourceCarrier()
        : base()
    {
    }

    internal override NodeKind3 GetObjectKind()
    {
        return NodeKind3.Resource;
    }

    public override bool Equals(object o)
    {
        if (!base.Equals(o))
        {
            return false;
        }

        return Equals(((ResourceCarrier)o).GetResource(), GetResource());
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        if (GetResource() != null)
        {
            hash ^= GetResource().GetHashCode();
        }

        return hash;
    }

    internal override ElementNode3 CloneWithResources()
    {
        ResourceCarrier clone = (ResourceCarrier)MemberwiseClone();
        if (resource != null)
        {
            clone.resource = resource.abmo();
        }

        return clone;
    }

    internal ColorConverter4 GetResource()
    {
        return resource;
    }

    internal void SetResource(ColorConverter4 value)
    {
        resource = value;
    }
}
