/// <summary>
/// Pairs a StrokeStyle with a flag saying whether the scope owns it, both fixed at construction. It
/// also holds an active flag that starts false and changes only through SetActive.
/// </summary>
internal sealed class ItemScope
{
    public ItemScope(StrokeStyle target, bool ownsTarget)
    {
        this.target = target;
        this.ownsTarget = ownsTarget;
    }

    public StrokeStyle Target()
    {
        return target;
    }

    public bool OwnsTarget()
    {
        return ownsTarget;
    }

    public bool IsActive()
    {
        return active;
    }

    public void SetActive(bool value)
    {
        active = value;
    }

    private readonly StrokeStyle target;
    private readonly bool ownsTarget;
    private bool active;
}
