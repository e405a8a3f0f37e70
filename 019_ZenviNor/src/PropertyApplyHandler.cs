/// <summary>
/// Casts the record to ValueHolder10 and sets the context's background color from its slot
/// converted with ToColor.
/// </summary>
internal sealed class PropertyApplyHandler : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		ValueHolder10 holder = (ValueHolder10)record;
		context.SetBackgroundColor(holder.GetSlot().ToColor());
	}
}
