/// <summary>
/// Holds eight separate short values, each read by a parameterless SlotN() and set by the
/// SlotN(short) overload of the same name. The slots start at zero because they are plain fields
/// with no initializer. Nothing here checks or links them, so any short from -32768 to 32767 is
/// stored as given. The parent state goes only to the ParentState constructor, and this type makes
/// no other use of it.
/// </summary>
internal sealed class SlotState : ParentState
{
    private short slot1;
    private short slot2;
    private short slot3;
    private short slot4;
    private short slot5;
    private short slot6;
    private short slot7;
    private short slot8;

    internal SlotState(ParentState parent) : base(parent)
    {
    }

    internal short Slot1()
    {
        return slot1;
    }

    internal void Slot1(short value)
    {
        slot1 = value;
    }

    internal short Slot2()
    {
        return slot2;
    }

    internal void Slot2(short value)
    {
        slot2 = value;
    }

    internal short Slot3()
    {
        return this.slot3;
    }

    internal void Slot3(short value)
    {
        this.slot3 = value;
    }

    internal short Slot4()
    {
        return slot4;
    }

    internal void Slot4(short value)
    {
        slot4 = value;
    }

    internal short Slot5()
    {
        return this.slot5;
    }

    internal void Slot5(short value)
    {
        slot5 = value;
    }

    internal short Slot6()
    {
        return slot6;
    }

    internal void Slot6(short value)
    {
        slot6 = value;
    }

    internal short Slot7()
    {
        return slot7;
    }

    internal void Slot7(short value)
    {
        slot7 = value;
    }

    internal short Slot8()
    {
        return slot8;
    }

    internal void Slot8(short value)
    {
        slot8 = value;
    }
}
