/// <summary>
/// Reads nothing: ReadFrom leaves the shape, bridge and device context untouched.
/// </summary>
internal sealed class EmptyVisitor : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 shape, RenderBridge matrix, DeviceContext2 renderParams)
	{
	}
}
