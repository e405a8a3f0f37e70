/// <summary>
/// A BufferDescriptor2 that reports a null descriptor kind and an ImageRegion.Empty region, and
/// does nothing when a range is applied.
/// </summary>
internal sealed class TypeProvider : BufferDescriptor2
{
    public TypeProvider(MemoryBudget budget)
        : base(budget)
    {
    }

    public override System.Type GetDescriptorKind()
    {
        return null;
    }

    public override ImageRegion GetRegion()
    {
        return ImageRegion.Empty();
    }

    protected override void ApplyRange(long start, long end)
    {
    }
}
