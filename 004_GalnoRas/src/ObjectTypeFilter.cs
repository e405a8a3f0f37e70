/// <summary>
/// Matches only descriptors whose context is the Object binding kind.
/// </summary>
internal sealed class ObjectTypeFilter : OrderedMatcherBase
{
    protected sealed override bool Matches(DescriptorBase descriptor)
    {
        return descriptor.GetContext() == BindingKind.Object;
    }
}
