/// <summary>
/// Holds thirteen protected numeric slots, twelve uint and one ushort. Each slot has a plain getter
/// and setter pair that does no validation and has no side effects. Subclasses may touch the fields
/// directly, while other callers go through the methods.
/// </summary>
internal class SlotStore
{
    /// <summary>
    /// Every slot starts at zero until a setter or a subclass assigns it.
    /// </summary>
    protected uint Slot1;

    protected uint Slot2;

    protected uint Slot3;

    protected uint Slot4;

    /// <summary>
    /// Slot5 is the only 16-bit slot; its accessors take and return ushort rather than uint.
    /// </summary>
    protected ushort Slot5;

    protected uint Slot6;

    protected uint Slot7;

    protected uint Slot8;

    protected uint Slot9;

    protected uint Slot10;

    protected uint Slot11;

    protected uint Slot12;

    protected uint Slot13;

    public uint GetSlot1()
    {
        return Slot1;
    }

    /// <summary>
    /// Setters overwrite the slot with the given value, so the last write wins.
    /// </summary>
    public void SetSlot1(uint value)
    {
        Slot1 = value;
    }

    public uint GetSlot2()
    {
        return Slot2;
    }

    public void SetSlot2(uint value)
    {
        Slot2 = value;
    }

    public uint GetSlot3()
    {
        return Slot3;
    }

    public void SetSlot3(uint value)
    {
        Slot3 = value;
    }

    public uint GetSlot4()
    {
        return Slot4;
    }

    public void SetSlot4(uint value)
    {
        Slot4 = value;
    }

    public ushort GetSlot5()
    {
        return Slot5;
    }

    /// <summary>
    /// SetSlot5 accepts only ushort, so a caller holding a uint must narrow it before the call,
    /// keeping values within 0..65535.
    /// </summary>
    public void SetSlot5(ushort value)
    {
        Slot5 = value;
    }

    public uint GetSlot6()
    {
        return Slot6;
    }

    public void SetSlot6(uint value)
    {
        Slot6 = value;
    }

    public uint GetSlot7()
    {
        return Slot7;
    }

    public void SetSlot7(uint value)
    {
        Slot7 = value;
    }

    public uint GetSlot8()
    {
        return Slot8;
    }

    public void SetSlot8(uint value)
    {
        Slot8 = value;
    }

    public uint GetSlot9()
    {
        return Slot9;
    }

    public void SetSlot9(uint value)
    {
        Slot9 = value;
    }

    public uint GetSlot10()
    {
        return Slot10;
    }

    public void SetSlot10(uint value)
    {
        Slot10 = value;
    }

    public uint GetSlot11()
    {
        return Slot11;
    }

    public void SetSlot11(uint value)
    {
        Slot11 = value;
    }

    public uint GetSlot12()
    {
        return Slot12;
    }

    public void SetSlot12(uint value)
    {
        Slot12 = value;
    }

    public uint GetSlot13()
    {
        return Slot13;
    }

    public void SetSlot13(uint value)
    {
        Slot13 = value;
    }
}
