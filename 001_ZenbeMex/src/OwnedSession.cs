/// <summary>
/// Passes its source and 256 to the base constructor and keeps the given owner for GetOwner.
/// </summary>
internal sealed class OwnedSession : CountedItem
{
    private CapStyle owner;

    public OwnedSession(RandomSource3 source, CapStyle owner) : base(source, 256)
    {
        this.owner = owner;
    }

    public CapStyle GetOwner()
    {
        return this.owner;
    }
}
