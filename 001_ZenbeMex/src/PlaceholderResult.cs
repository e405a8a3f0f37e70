/// <summary>
/// A layout-metrics result that holds a single double. SetBox writes that double and GetRatio reads
/// it back. Every other getter returns a constant null, zero or DoubleCurly, and SetRatio ignores
/// its argument.
/// </summary>
internal sealed class PlaceholderResult : ILayoutMetrics {
    private double storedValue;

    public PlaceholderResult() {
    }

    public GroupShape4 GetBox() {
        return null;
    }

    public double GetRatio() {
        return storedValue;
    }

    public void SetBox(double value) {
        storedValue = value;
    }

    public double GetOffset() {
        return 0d;
    }

    public NodeKind7 GetPath() {
        return NodeKind7.DoubleCurly;
    }

    public IInsets GetInsets() {
        return null;
    }

    public double GetDepth() {
        return 0d;
    }

    public void SetRatio(double value) {
    }
}
