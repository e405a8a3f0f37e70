internal sealed partial class ValueHolder2
{
    /// <summary>
    /// Stores the given number through SetValue, the same path later writes use.
    /// </summary>
    public ValueHolder2(int d)
    {
        SetValue(d);
    }
    public int GetValue()
    {
        return value;
    }
    public void SetValue(int d)
    {
        value = d;
    }
}
