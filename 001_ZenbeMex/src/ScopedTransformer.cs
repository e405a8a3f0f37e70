/// <summary>
/// Filter step that returns node.bknn applied with the scope fixed at construction.
/// </summary>
internal sealed class ScopedTransformer : IFilterStep
{
	public ScopedTransformer(IFieldElement scope)
	{
		this.Scope = scope;
	}

	public TreeNode4 Apply(TreeNode4 node)
	{
		return node.bknn(this.Scope);
	}

	protected readonly IFieldElement Scope;
}
