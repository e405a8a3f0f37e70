/// <summary>
/// Base for readers whose one abstract method reads a shape record, given a render bridge and a
/// device context.
/// </summary>
internal abstract class EntityReaderBase
{
	internal abstract void ReadFrom(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context);
}
