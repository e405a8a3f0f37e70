/// <summary>
/// Holds a single nullable int, which is null until set, behind a getter and setter.
/// </summary>
internal sealed class NullableIntHolder
{
    private int? value;

    public int? GetValue()
    {
        return value;
    }

    public void SetValue(int? value)
    {
        this.value = value;
    }
}
