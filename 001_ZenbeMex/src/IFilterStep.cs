/// <summary>
/// Single method that maps one TreeNode4 to another TreeNode4.
/// </summary>
internal interface IFilterStep
{
	TreeNode4 Apply(TreeNode4 node);
}
