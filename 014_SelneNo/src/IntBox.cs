/// <summary>
/// Mutable holder for one int that starts at 0, read through GetValue and written through SetValue.
/// </summary>
internal sealed class IntBox
{
    private int value;

    public IntBox()
    {
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }
}
