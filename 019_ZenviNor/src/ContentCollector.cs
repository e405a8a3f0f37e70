/// <summary>
/// Collects string items, together with a resource cache built from the same context, and writes
/// them as one record. The record holds an opening marker, two fixed entries (the second is the
/// item count) and the items between two raw strings. The resource names follow inside a nested
/// marker pair, then a footer. The full resources come last, after the footer. GetWriter returns
/// that same cache instance.
/// </summary>
internal sealed class ContentCollector : ContextualItem
{
	private readonly StringListWriter items;

	private readonly ResourceCache4 resources;

	internal ContentCollector(ConversionContext context)
		: base(context)
	{
		items = new StringListWriter();
		resources = new ResourceCache4(context);
	}

	internal void AddItem(string item)
	{
		items.Add(item);
	}

	public override void Serialize(OffsetTableWriter writer)
	{
		writer.WriteRecord(this);
		writer.WriteOpenMarker();
		writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784463));
		writer.WriteEntry(ResourceStrings2.GetString(-922779917), items.Count);
		writer.WriteRaw(ResourceStrings2.GetString(-922780133));
		items.WriteItems(writer);
		writer.WriteRaw(ResourceStrings2.GetString(-922786100));
		writer.WriteOpenMarker();
		resources.WriteResourceNames(writer);
		writer.WriteCloseMarker();
		writer.WriteCloseMarker();
		writer.WriteFooter();
		resources.WriteAllResources(writer);
	}

	internal int GetCount()
	{
		return items.Count;
	}

	public ResourceCache4 GetWriter()
	{
		return resources;
	}
}
