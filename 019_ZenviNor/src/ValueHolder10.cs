/// <summary>
/// Stores one PackedColor5 value behind a plain getter and setter.
/// </summary>
internal sealed class ValueHolder10 : ShapeRecord5
{
    private PackedColor5 slot;

    internal PackedColor5 GetSlot()
    {
        return slot;
    }

    internal void SetSlot(PackedColor5 value)
    {
        slot = value;
    }
}
