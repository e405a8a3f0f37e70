/// <summary>
/// Mutable holder pairing an unsigned revision number with a primary and a secondary Link, each
/// exposed through a get and set method pair.
/// </summary>
internal sealed class Registration
{
    private uint revision;
    private Link primary;
    private Link secondary;

    /// <summary>
    /// Assigns each field through its setter, with no checks on any argument.
    /// </summary>
    public Registration(uint revision, Link primary, Link secondary)
    {
        this.SetRevision(revision);
        this.SetPrimary(primary);
        this.SetSecondary(secondary);
    }

    public uint GetRevision()
    {
        return revision;
    }

    public void SetRevision(uint value)
    {
        revision = value;
    }

    public Link GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(Link value)
    {
        primary = value;
    }

    public Link GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(Link value)
    {
        this.secondary = value;
    }
}
