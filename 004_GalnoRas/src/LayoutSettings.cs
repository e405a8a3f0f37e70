/// <summary>
/// Holds one stored number, written through Position and read back through Margin(). Every other
/// member returns a fixed value: zero for Indent and Padding, Center for Alignment, and null for
/// Frame and Theme.
/// </summary>
internal sealed class LayoutSettings : IMeasure {
    private double position;
    public CloneableNode Frame() {
        return null;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public double Margin() {
        return this.position;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void Position(double value) {
        position = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public double Indent() {
        return 0.0;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ItemKind2 Alignment() {
        return ItemKind2.Center;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public IRectangle2 Theme() {
        return null;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public double Padding() {
        return 0.0;
    }
    /// <summary>
    /// The value is discarded, so Margin() only reflects what Position last set.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void Margin(double value) {
    }
}
