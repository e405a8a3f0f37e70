/// <summary>
/// Applies the IFieldElement given at construction to each node passed to Apply and returns
/// ApplyFilter's result.
/// </summary>
internal class DocumentTransformer : IFilterStep
{
    protected readonly IFieldElement options;

    public DocumentTransformer(IFieldElement _fontPolicy)
    {
        this.options = _fontPolicy;
    }

    public TreeNode4 Apply(TreeNode4 _policy)
    {
        return _policy.ApplyFilter(this.options);
    }
}
