/// <summary>
/// Immutable pair of two TransformMatrix values, set once in the constructor and returned unchanged
/// by the getters.
/// </summary>
internal sealed class ValuePair2 {
    private readonly TransformMatrix first;
    private readonly TransformMatrix second;
    public ValuePair2(TransformMatrix first, TransformMatrix second) {
        this.first = first;
        this.second = second;
    }
    public TransformMatrix GetFirst() {
        return this.first;
    }
    public TransformMatrix GetSecond() {
        return this.second;
    }
}
