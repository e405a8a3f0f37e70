/// <summary>
/// Mutable holder for one int, read through GetValue and written through SetValue.
/// </summary>
sealed class ValueBox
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
