/// <summary>
/// Layout applier that leaves the attributes unchanged.
/// </summary>
internal sealed class EmptyLayoutApplier : hjo
{
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    public EmptyLayoutApplier()
    {
    }

    /// <summary>
    /// Applies nothing, so the builder keeps whatever attributes it already holds.
    /// </summary>
    protected override void ApplyLayout(INameTree tree, AttributeBuilder builder)
    {
    }
}
