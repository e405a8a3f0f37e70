/// <summary>
/// Wraps one StoredValue set at construction; Value returns it unchanged.
/// </summary>
internal sealed class ValueHolder6
{
    private readonly StoredValue value;

    public ValueHolder6(StoredValue value)
    {
        this.value = value;
    }

    public StoredValue Value()
    {
        return this.value;
    }
}
