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
        return ImageRegion.ivy();
    }

    protected override void ApplyRange(long start, long end)
    {
    }
}
