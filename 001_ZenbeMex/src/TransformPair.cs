/// <summary>
/// Holds two TransformMatrix values with plain getters and setters. Combine calls cdov on
/// first.Clone() with second and MatrixOrder.Append, and returns that clone.
/// </summary>
internal sealed class TransformPair {
    private TransformMatrix second;
    private TransformMatrix first;

    internal TransformPair(TransformMatrix firstTransform, TransformMatrix secondTransform) {
        first = firstTransform;
        second = secondTransform;
    }

    internal TransformMatrix Combine() {
        TransformMatrix result = first.Clone();
        result.cdov(second, System.Drawing.Drawing2D.MatrixOrder.Append);
        return result;
    }

    internal TransformMatrix GetFirst() {
        return first;
    }

    internal void SetFirst(TransformMatrix value) {
        first = value;
    }

    internal TransformMatrix GetSecond() {
        return second;
    }

    internal void SetSecond(TransformMatrix value) {
        second = value;
    }
}
