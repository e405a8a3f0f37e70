/// <summary>
/// Wraps one int that is set at construction and only read afterwards.
/// </summary>
internal sealed class IntHolder2
{
    private readonly int value;
    internal IntHolder2(int value)
    {
        this.value = value;
    }
    internal int GetValue()
    {
        return value;
    }
}
