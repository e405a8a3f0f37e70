/// <summary>
/// Stores a capacity fixed at construction; GetCapacity is the only way to read it.
/// </summary>
internal sealed class CapacityHolder<T> : ExpressionCalculator<T>, IAggregator<T>, IDifferentiable<T> where T : struct {
    private readonly int capacity;
    public CapacityHolder(int capacity) {
        this.capacity = capacity;
    }
    internal int GetCapacity() {
        return capacity;
    }
}
