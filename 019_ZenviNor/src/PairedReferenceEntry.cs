/// <summary>
/// Links a StreamHandlerBridge source to an ItemListEntry target. The private object-typed setters
/// cast their argument, so a value of another type throws InvalidCastException.
/// </summary>
internal sealed class PairedReferenceEntry : ComponentBase2
{
	private StreamHandlerBridge source;

	private ItemListEntry target;

	public StreamHandlerBridge GetSource()
	{
		return this.source;
	}

	public void SetSource(StreamHandlerBridge value)
	{
		source = value;
	}

	public ItemListEntry GetTarget()
	{
		return this.target;
	}

	public void SetTarget(ItemListEntry value)
	{
		target = value;
	}

	private object GetSourceObject()
	{
		return GetSource();
	}

	private void SetSourceObject(object value)
	{
		SetSource((StreamHandlerBridge)value);
	}

	private object GetTargetObject()
	{
		return GetTarget();
	}

	private void SetTargetObject(object value)
	{
		SetTarget((ItemListEntry)value);
	}
}
