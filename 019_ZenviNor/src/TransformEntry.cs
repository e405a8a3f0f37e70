/// <summary>
/// Pairs an ArgbColor3 owner with a float scale, both set by the constructor. Afterwards the owner
/// can still change through its internal setter, while the scale setter is private.
/// </summary>
internal sealed class TransformEntry
{
    private ArgbColor3 owner;
    private float scale;

    public TransformEntry(ArgbColor3 owner, float scale)
    {
        this.SetOwner(owner);
        this.SetScale(scale);
    }

    public ArgbColor3 GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(ArgbColor3 value)
    {
        this.owner = value;
    }

    public float GetScale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }
}
