/// <summary>
/// An object group whose container item is its ShapeData child.
/// </summary>
internal sealed class ShapeContainerNode : ObjectGroup
{
	internal ShapeContainerNode()
		: base(NodeKind4.ShapeContainer)
	{
	}

	internal ShapeData GetContainerItem()
	{
		return (ShapeData)FindByClrType(typeof(ShapeData));
	}
}
