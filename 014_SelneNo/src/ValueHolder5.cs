/// <summary>
/// Mutable holder for one integer, which starts at zero.
/// </summary>
internal class ValueHolder5
{
    private int value;

    public int Value()
    {
        return value;
    }

    public void Value(int value)
    {
        this.value = value;
    }
}
