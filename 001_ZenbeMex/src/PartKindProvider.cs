/// <summary>
/// A ShapeElement whose node creation always yields NodeKind.None.
/// </summary>
internal sealed class PartKindProvider : ShapeElement
{
	public PartKindProvider()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override NodeKind CreateNode()
	{
		return NodeKind.None;
	}
}
