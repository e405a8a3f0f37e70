/// <summary>
/// Provider whose element kind is always NodeKind6.Category.
/// </summary>
internal sealed class CategoryProvider : ElementSource2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override NodeKind6 GetElement()
	{
		return NodeKind6.Category;
	}
}
