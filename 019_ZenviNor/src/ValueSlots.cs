/// <summary>
/// A plain holder of nine unsigned values with no validation or coupling between them.
/// </summary>
internal sealed class ValueSlots
{
    private uint slot0;
    private uint slot1;
    private uint slot2;
    private uint slot3;
    private uint slot4;
    private uint slot5;
    private uint slot6;
    private uint slot7;
    private uint slot8;

    public uint GetSlot0()
    {
        return slot0;
    }

    public void SetSlot0(uint value)
    {
        this.slot0 = value;
    }

    public uint GetSlot1()
    {
        return slot1;
    }

    public void SetSlot1(uint value)
    {
        this.slot1 = value;
    }

    public uint GetSlot2()
    {
        return slot2;
    }

    public void SetSlot2(uint value)
    {
        this.slot2 = value;
    }

    public uint GetSlot3()
    {
        return slot3;
    }

    public void SetSlot3(uint value)
    {
        this.slot3 = value;
    }

    public uint GetSlot4()
    {
        return slot4;
    }

    public void SetSlot4(uint value)
    {
        this.slot4 = value;
    }

    public uint GetSlot5()
    {
        return slot5;
    }

    public void SetSlot5(uint value)
    {
        this.slot5 = value;
    }

    public uint GetSlot6()
    {
        return slot6;
    }

    public void SetSlot6(uint value)
    {
        this.slot6 = value;
    }

    public uint GetSlot7()
    {
        return slot7;
    }

    public void SetSlot7(uint value)
    {
        this.slot7 = value;
    }

    public uint GetSlot8()
    {
        return slot8;
    }

    public void SetSlot8(uint value)
    {
        this.slot8 = value;
    }
}
