using System.Collections.Generic;

/// <summary>
/// Groups the geometry of nested blocks while the image is traversed.
/// </summary>
internal sealed partial class GroupingVisitor : ImageLoader
{
    public GroupingVisitor(PsdImage2 image, IEntityList3 entities, NodeSerializer3 serializer) : base(image, entities, serializer)
    {
        cqho = new Stack<GeometryCollection>();
    }

    /// <summary>
    /// Clears the state and refreshes the render cache.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        GetSession().GetRenderCache().avtm(GetSession().GetChildren());
    }

    /// <summary>
    /// Removes the group and merges its geometry into the current block.
    /// </summary>
    /// <param name="group">The group.</param>
    public override void Remove2(ShapeGroup group)
    {
        HatchBuilder builder = GetState();
        // The paths are transformed by the store stack before the merge into the top collection.
        builder.TransformPaths(GetStore().GetStack());
        // Peek needs a collection already pushed by OnBeforeNode; an empty stack throws.
        GetState().MergePaths(cqho.Peek());
        GetState().Remove2(group);
        GetStore().RestoreState(group);
        // OnAfterNode pops the block so that pushes and pops stay paired.
        OnAfterNode(group);
    }

    /// <summary>
    /// Pushes the block of the node onto the stack.
    /// </summary>
    /// <param name="node">The node.</param>
    protected override void OnBeforeNode(IHistoryEntry node)
    {
        GeometryCollection blocks = GetStore().Serialize(node);
        if (blocks != null)
        {
            // A nested block's segments merge with its parent's segments before it becomes the top
            // of the stack.
            if (cqho.Count > 0)
            {
                List<TableRecordSet> parentBlockEntities = cqho.Peek().Segments();
                List<TableRecordSet> entities = blocks.Segments();
                SectionHelper.MergeGroups(parentBlockEntities, entities);
            }

            cqho.Push(blocks);
        }
    }

    /// <summary>
    /// Pops the block of the node from the stack.
    /// </summary>
    /// <param name="node">The node.</param>
    protected override void OnAfterNode(IHistoryEntry node)
    {
        // It pops only when Serialize returns a value, which must match the push made in
        // OnBeforeNode.
        if (GetStore().Serialize(node) != null)
        {
            cqho.Pop();
        }
    }
}
