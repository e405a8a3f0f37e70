internal sealed partial class CefSlotProvider : cdy {
    /// <summary>
    /// Each of the six getters returns its own field unchanged: ahhy, ahhz, ahia, ahib, ahic, then
    /// ahid.
    /// </summary>
    public cef GetFirstSlot() {
        return ahhy;
    }
    public cef GetSecondSlot() {
        return ahhz;
    }
    public cef GetThirdSlot() {
        return ahia;
    }
    public cef GetFourthSlot() {
        return ahib;
    }
    public cef GetFifthSlot() {
        return ahic;
    }
    public cef GetSixthSlot() {
        return ahid;
    }
}
