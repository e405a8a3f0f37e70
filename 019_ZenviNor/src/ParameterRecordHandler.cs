/// <summary>
/// Sets the context's background mode from the parent of the record, which must be a NodeLink2.
/// </summary>
internal sealed class ParameterRecordHandler : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		NodeLink2 link = (NodeLink2)record;
		context.SetBackgroundMode(link.GetParent());
	}
}
