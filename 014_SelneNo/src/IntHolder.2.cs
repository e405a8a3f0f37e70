/// <summary>
/// A stream segment reader that carries one int through plain get/set accessors.
/// </summary>
internal sealed class IntHolder : StreamSegmentReader
{
    public int GetValue() { return value; }
    public void SetValue(int newValue) { value = newValue; }
    private int value;
}
