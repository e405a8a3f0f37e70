/// <summary>
/// Mutable holder for one int, read and written through GetValue and SetValue or directly through
/// the internal field.
/// </summary>
internal sealed class IntCell
{
    internal int value;

    public int GetValue ()
    {
        return this.value;
    }

    public void SetValue (int value)
    {
        this.value = value;
    }
}
