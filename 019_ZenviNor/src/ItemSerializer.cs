/// <summary>
/// Casts the record to ObjectRecord7 and passes its pen to the context's SetTextMetrics.
/// </summary>
internal sealed class ItemSerializer : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ObjectRecord7 objectRecord = (ObjectRecord7)record;
		context.SetTextMetrics(objectRecord.GetPen());
	}
}
