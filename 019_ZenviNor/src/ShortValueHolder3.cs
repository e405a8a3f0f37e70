/// <summary>
/// Adds a single signed 16-bit value with plain get and set accessors.
/// </summary>
internal sealed class ShortValueHolder3 : ShapeRecord5
{
    private short value;

    internal short GetShortValue()
    {
        return this.value;
    }

    internal void SetShortValue(short value)
    {
        this.value = value;
    }
}
