/// <summary>
/// Abstract identified element: subclasses supply id, name, version and config matching, while the
/// base keeps an owner set through overridable SetOwner.
/// </summary>
internal abstract class DicomElementBase : IIdentity
{
    private EntityBase owner;

    public abstract short GetId();

    public abstract string GetName();

    public abstract int GetVersion();

    public abstract bool Matches(IScopedConfig config, string name);

    protected DicomElementBase()
    {
    }

    protected EntityBase GetOwner()
    {
        return this.owner;
    }

    public virtual void SetOwner(EntityBase owner)
    {
        this.owner = owner;
    }
}
