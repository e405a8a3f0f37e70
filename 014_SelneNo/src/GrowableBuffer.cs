/// <summary>
/// Adds hidden and locked flags and a capacity to an ObjectListContainer; SetCapacity stores the
/// value and also assigns it to the Capacity of GetItems().
/// </summary>
[Label]
internal sealed class GrowableBuffer : ObjectListContainer
{
    private bool hidden;
    private bool locked;
    private int capacity;

    public GrowableBuffer()
    {
    }

    public bool IsHidden() => hidden;
    public void SetHidden(bool value) => hidden = value;

    public bool IsLocked() => locked;
    public void SetLocked(bool value) => locked = value;

    public int GetCapacity() => capacity;
    public void SetCapacity(int value) => GetItems().Capacity = capacity = value;
}
