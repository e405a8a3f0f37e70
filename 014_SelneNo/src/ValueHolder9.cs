/// <summary>
/// Holds a single integer value.
/// </summary>
internal class ValueHolder9
{
    /// <summary>
    /// Zero until SetValue is called.
    /// </summary>
    private int _value;

    public int GetValue() => _value;
    public void SetValue(int value) => _value = value;
}
