/// <summary>
/// Base of operations that draw a record and may report the area they cover.
/// </summary>
internal abstract class DrawOperation
{
	internal abstract void Execute(RecordBase3 record, RenderBridge bridge, DeviceContext2 context);

	internal virtual IntRectangle GetExtent(RecordBase3 record, RenderBridge bridge, DeviceContext2 context)
	{
		return IntRectangle.Empty;
	}
}
