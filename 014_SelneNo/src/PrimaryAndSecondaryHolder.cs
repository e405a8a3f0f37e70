/// <summary>
/// Holds one BoxKind and one ChunkReader in two fields, with plain getters and setters that do no
/// checks.
/// </summary>
internal sealed class PrimaryAndSecondaryHolder
{
    private BoxKind primary;
    private ChunkReader secondary;

    public BoxKind GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(BoxKind value)
    {
        this.primary = value;
    }

    public ChunkReader GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(ChunkReader value)
    {
        this.secondary = value;
    }
}
