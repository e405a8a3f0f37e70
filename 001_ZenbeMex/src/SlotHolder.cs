/// <summary>
/// Holds at most one ColorConverter4. Clone copies the holder and replaces a set value with its
/// abmo() result. Assign ignores null, so once the slot is set it cannot be emptied through Assign.
/// </summary>
internal sealed class SlotHolder
{
    private ColorConverter4 _value;

    public SlotHolder()
    {
    }

    internal SlotHolder Clone()
    {
        SlotHolder clone = (SlotHolder)MemberwiseClone();
        if (_value != null)
        {
            clone._value = _value.abmo();
        }

        return clone;
    }

    public bool IsEmpty()
    {
        return _value == null;
    }

    public ColorConverter4 GetSlot()
    {
        return _value;
    }

    public void Assign(ColorConverter4 value)
    {
        if (value == null)
        {
            return;
        }

        _value = value;
    }
}
