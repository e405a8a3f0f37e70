internal sealed partial class MarkerElement : ElementNode2, IResettable {
    /// <summary>
    /// Parameterless constructor; it sets no state here.
    /// </summary>
    public MarkerElement() {
    }
}
