/// <summary>
/// Abstract record carrying a stream position and an index through plain accessors, which
/// subclasses apply to a NestedStreamContext through ApplyToTarget.
/// </summary>
internal abstract class PositionedRecord
{
    private long position;
    private int index;

    public abstract void ApplyToTarget(NestedStreamContext context);

    public long GetPosition()
    {
        return this.position;
    }

    public void SetPosition(long value)
    {
        this.position = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }
}
