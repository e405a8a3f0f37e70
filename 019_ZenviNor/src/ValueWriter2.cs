/// <summary>
/// Selects the handle stored in a short tag record
/// </summary>
internal sealed class ValueWriter2 : EntityReaderBase
{
	internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
	{
		// The cast throws for any record that is not a ShortTag.
		ShortTag tag = (ShortTag)record;
		context.SelectHandle(tag.GetValue());
	}
}
