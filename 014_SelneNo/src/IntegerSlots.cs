/// <summary>
/// Declares eleven int fields, slot0 through slot10, each marked for serialization in a
/// binary-format configuration. A parameterless constructor is marked as the default one, and each
/// field has a get/set pair. There is no logic, so what a slot means is decided by the code that
/// reads or writes it.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class IntegerSlots
{
    /// <summary>
    /// The constructor assigns nothing, so every slot starts at 0.
    /// </summary>
    [Serialized]
    private int slot0;
    [Serialized]
    private int slot1;
    [Serialized]
    private int slot2;
    [Serialized]
    private int slot3;
    [Serialized]
    private int slot4;
    [Serialized]
    private int slot5;
    [Serialized]
    private int slot6;
    [Serialized]
    private int slot7;
    [Serialized]
    private int slot8;
    [Serialized]
    private int slot9;
    [Serialized]
    private int slot10;

    /// <summary>Constructor</summary>
    [DefaultConstructor]
    public IntegerSlots()
    {
    }

    /// <summary>
    /// The accessors read and write the fields directly and accept any int without checks.
    /// </summary>
    public int GetSlot0() { return slot0; }
    public void SetSlot0(int value) { slot0 = value; }
    public int GetSlot1() { return slot1; }
    public void SetSlot1(int value) { slot1 = value; }
    public int GetSlot2() { return slot2; }
    public void SetSlot2(int value) { slot2 = value; }
    public int GetSlot3() { return slot3; }
    public void SetSlot3(int value) { slot3 = value; }
    public int GetSlot4() { return slot4; }
    public void SetSlot4(int value) { slot4 = value; }
    public int GetSlot5() { return slot5; }
    public void SetSlot5(int value) { slot5 = value; }
    public int GetSlot6() { return slot6; }
    public void SetSlot6(int value) { slot6 = value; }
    public int GetSlot7() { return slot7; }
    public void SetSlot7(int value) { slot7 = value; }
    public int GetSlot8() { return slot8; }
    public void SetSlot8(int value) { slot8 = value; }
    public int GetSlot9() { return slot9; }
    public void SetSlot9(int value) { slot9 = value; }
    public int GetSlot10() { return slot10; }
    public void SetSlot10(int value) { slot10 = value; }
}
