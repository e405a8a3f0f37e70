/// <summary>
/// Filter step returning zya applied to each node with the context captured at construction.
/// </summary>
internal sealed class TransformAdapter : IFilterStep
{
    protected readonly IFieldElement Context;
    public TransformAdapter(IFieldElement context)
    {
        this.Context = context;
    }

    public TreeNode4 Apply(TreeNode4 node)
    {
        return node.zya(this.Context);
    }
}
