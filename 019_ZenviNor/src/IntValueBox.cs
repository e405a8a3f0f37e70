/// <summary>
/// Wraps a single int value on top of PointHolder2.
/// </summary>
internal sealed class IntValueBox : PointHolder2
{
    private int value;

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int a)
    {
        value = a;
    }
}
