/// <summary>
/// Base for elements bound to one owner at construction; every subclass must override ToString.
/// </summary>
internal abstract class OwnedElementBase {
    private OwnerNode owner;

    public abstract override string ToString();

    protected OwnedElementBase(OwnerNode owner)
    {
        this.owner = owner;
    }

    public OwnerNode GetOwner()
    {
        return owner;
    }
}
