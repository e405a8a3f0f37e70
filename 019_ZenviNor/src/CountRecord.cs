/// <summary>
/// Holds a single integer, read and written through GetValue and SetValue.
/// </summary>
internal sealed class CountRecord : NodeBase3
{
    private int value;

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

}
