/// <summary>
/// Chains several node mergers.
/// </summary>
internal sealed class CompositeProcessor : INodeMerger
{
    /// <summary>
    /// Nulls in the argument array are dropped by AddChild, so the child list can be shorter than
    /// the array.
    /// </summary>
    internal CompositeProcessor(params INodeMerger[] changeResolvers)
    {
        children = new System.Collections.Generic.List<INodeMerger>(changeResolvers.Length);

        foreach (INodeMerger changeResolver in changeResolvers)
            AddChild(changeResolver);
    }

    /// <summary>
    /// Appends the specified child merger to the list.
    /// </summary>
    internal void AddChild(INodeMerger changeResolver)
    {
        if (changeResolver != null)
            children.Add(changeResolver);
    }

    ZenbeMex.Node INodeMerger.Merge(ZenbeMex.Node resolveContainer, ZenbeMex.Node candidate, bool isAuthorCleanup, INodeObserver options)
    {
        // Children run in insertion order and each receives the previous child's result. Once a
        // child returns null, the remaining children are skipped and null is returned. A null
        // input calls no child at all.
        foreach (INodeMerger childChangeResolver in children)
            if (candidate != null)
                candidate = childChangeResolver.Merge(resolveContainer, candidate, isAuthorCleanup, options);

        return candidate;
    }

    private readonly System.Collections.Generic.List<INodeMerger> children;
}
