/// <summary>
/// Holds four matrices that start as identity. UpdateTransforms keeps the given transform as the
/// base, multiplies segment bounds by it, multiplies the segment's base matrix by that result, and
/// stores the base's transposed inverse.
/// </summary>
internal class TransformState
{
    public TransformState()
    {
    }

    public void UpdateTransforms(SegmentDescriptor segment, Matrix42 transform)
    {
        Matrix42 bounds = segment.GetBounds();
        Matrix42 baseMatrix = segment.CreateBase();
        this.baseTransform = transform;
        this.intermediateTransform = bounds * this.baseTransform;
        this.combinedTransform = baseMatrix * this.intermediateTransform;
        this.inverseTransform = this.baseTransform.Inverse().Transposed();
    }

    protected Matrix42 combinedTransform = Matrix42.Identity();

    protected Matrix42 intermediateTransform = Matrix42.Identity();

    protected Matrix42 baseTransform = Matrix42.Identity();

    protected Matrix42 inverseTransform = Matrix42.Identity();
}
