/// <summary>
/// Four slot values, Slot0 through Slot3, with implicit values 0 to 3.
/// </summary>
internal enum FieldSlot
{
    Slot0,
    Slot1,
    Slot2,
    Slot3
}
