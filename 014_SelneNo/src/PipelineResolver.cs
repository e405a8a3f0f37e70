/// <summary>
/// Reads the next inherited item and, when allowed, passes it through a stage: ResolveDefault makes
/// a node from it and ReadNext resolves it, both through the accessor. A stage runs only after a
/// rewind, or when the sequence holds one item and the position has reached the count; otherwise
/// the raw item is returned.
/// </summary>
internal sealed class PipelineResolver : SequenceReader<object>
{
    public object ResolveDefault()
    {
        return Internal_Resolve(CreateNodeStage);
    }

    private object Internal_Resolve(StageDelegate stage)
    {
        if (CanResolve())
        {
            return stage(NextItem());
        }

        return NextItem();
    }

    private bool CanResolve()
    {
        int count = Count();
        return rewound || (position >= count && count == 1);
    }

    public override object ReadNext()
    {
        return Internal_Resolve(ResolveNodeStage);
    }

    private object ResolveNode(object item)
    {
        return accessor.ResolveNode(item);
    }

    private object CreateNodeStage(object item)
    {
        return accessor.CreateNode(item);
    }

    private object ResolveNodeStage(object item)
    {
        return ResolveNode(item);
    }

    private delegate object StageDelegate(object item);
}
