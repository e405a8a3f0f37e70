/// <summary>
/// An element holding a single integer value.
/// </summary>
internal sealed class IntValueHolder3 : Element5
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
