/// <summary>
/// Holds eight signed 16-bit values as a ShapeRecord5, with one plain getter and setter for each.
/// Each value starts at zero and covers the full range -32768 to 32767. The setters do no checks
/// and keep no derived state.
/// </summary>
internal sealed class ShortSlotBlock : ShapeRecord5
{
    /// <summary>
    /// No slot depends on another, so the setters can be called in any order.
    /// </summary>
    private short slot1;

    private short slot2;

    private short slot3;

    private short slot4;

    private short slot5;

    private short slot6;

    private short slot7;

    private short slot8;

    internal short GetSlot1()
    {
        return slot1;
    }

    internal void SetSlot1(short value)
    {
        slot1 = value;
    }

    internal short GetSlot2()
    {
        return slot2;
    }

    internal void SetSlot2(short value)
    {
        slot2 = value;
    }

    internal short GetSlot3()
    {
        return slot3;
    }

    internal void SetSlot3(short value)
    {
        slot3 = value;
    }

    internal short GetSlot4()
    {
        return slot4;
    }

    internal void SetSlot4(short value)
    {
        slot4 = value;
    }

    internal short GetSlot5()
    {
        return slot5;
    }

    internal void SetSlot5(short value)
    {
        slot5 = value;
    }

    internal short GetSlot6()
    {
        return slot6;
    }

    internal void SetSlot6(short value)
    {
        slot6 = value;
    }

    internal short GetSlot7()
    {
        return slot7;
    }

    internal void SetSlot7(short value)
    {
        slot7 = value;
    }

    internal short GetSlot8()
    {
        return slot8;
    }

    internal void SetSlot8(short value)
    {
        slot8 = value;
    }
}
