/// <summary>
/// Plain mutable state holder whose constructor sizes Bounds to two doubles and each slot array to
/// four entries.
/// </summary>
internal sealed class ViewState5 {
    public SegmentKind Header;
    public bool IsDirty;
    public double[] Bounds;
    public Vector22[] FirstSlots;
    public Vector22[] SecondSlots;

    public ViewState5() {
        Bounds = new double[2];
        FirstSlots = new Vector22[4];
        SecondSlots = new Vector22[4];
    }
}
