/// <summary>
/// Holds three independent xcc references. Each is null until set, and the setters overwrite
/// without any checks.
/// </summary>
internal sealed class ShapeRefSlots
{
    //==========================================
    private xcc firstSlot;
    private xcc secondSlot;
    private xcc thirdSlot;

    //==========================================
    public ShapeRefSlots() { }

    //------------------------------------------
    internal xcc FirstSlot() { return firstSlot; }
    internal void FirstSlot(xcc value) { firstSlot = value; }
    internal xcc SecondSlot() { return secondSlot; }
    internal void SecondSlot(xcc value) { secondSlot = value; }
    internal xcc ThirdSlot() { return thirdSlot; }
    internal void ThirdSlot(xcc value) { thirdSlot = value; }
}
