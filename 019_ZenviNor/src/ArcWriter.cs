/// <summary>
/// Casts each entry to a keyed uint item and applies its value as the writer's background color.
/// </summary>
internal sealed class ArcWriter : ForwardingHandler
{
	protected override void Process(FileCacheKey entry, DeviceContext writer)
	{
		KeyedUintItem item = (KeyedUintItem)entry;
		writer.SetBackgroundColor(item.GetItemValue());
	}
}
