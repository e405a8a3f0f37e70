/// <summary>
/// A KindBase node whose GetKind always reports ShapeKind3.Block.
/// </summary>
internal sealed class ElementKindNode : KindBase
{
	internal override ShapeKind3 GetKind()
	{
		return ShapeKind3.Block;
	}
}
