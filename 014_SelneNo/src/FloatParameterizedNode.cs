/// <summary>
/// Adds nothing to ScaledContainer; its constructor passes offset, quad and builder straight
/// through.
/// </summary>
internal sealed class FloatParameterizedNode : ScaledContainer
{
    public FloatParameterizedNode(float offset, FloatQuad2 quad, PageBuilder builder)
        : base(offset, quad, builder)
    {
    }
}
