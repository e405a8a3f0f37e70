/// <summary>
/// Holds an index and a DrawingState6 target behind plain getters and setters, with no validation
/// and no change notification.
/// </summary>
internal sealed class ObjectState2 : FontTableBase
{
    private int index;

    private DrawingState6 target;

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public DrawingState6 GetTarget()
    {
        return target;
    }

    public void SetTarget(DrawingState6 value)
    {
        target = value;
    }
}
