/*
 * A read-only view that turns the values held by a FilterChainNode into typed results. Every
 * getter reads the node again on each call instead of caching.
 */
using System;

#pragma warning disable
internal sealed class DocumentInfo2 : ExtensionCollectionBase
{
	internal readonly FilterChainNode Source;

	public DocumentInfo2(FilterChainNode source) => Source = source;

	public int GetSlideNumber()
	{
		// One is added to the stored value, so a stored 0 is reported as 1.
		return Source.GetSource().GetValue().IntValue() + 1;
	}

	public KeyIdentifier GetSnapshot()
	{
		return new KeyIdentifier(Source.GetMode());
	}

	public DateTime GetTimestamp()
	{
		return Source.GetTarget().ToDateTime();
	}

	public PropertyAdapter[] GetItems()
	{
		var range = Source.GetRange();
		var items = new PropertyAdapter[range.GetCount()];
		// Each range element is wrapped in a new PropertyAdapter; an empty range gives an empty
		// array.
		for (int index = 0; index != items.Length; index = index + 1)
			items[index] = new PropertyAdapter(PackageDescriptor.FromObject(range[index]));

		return items;
	}

	public Asn1Extension GetInfo()
	{
		return Source.GetExtra();
	}

	protected override Asn1Extension GetEntryTable()
	{
		return GetInfo();
	}
}
#pragma warning restore
