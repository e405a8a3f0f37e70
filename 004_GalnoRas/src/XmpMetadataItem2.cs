/*
 * Represents one indexed element of an XMP value during metadata redaction and notifies subscribed
 * handlers after each redaction.
 */
using System;
using DraneZo;
using GalnoRas.Redaction.Integration;

internal sealed class XmpMetadataItem2 : MetadataRedactor
{
	private MetadataItemHandler handlers;

	private int index;

	private XmpValue xmpValue;

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int newIndex)
	{
		index = newIndex;
	}

	public XmpValue GetValue()
	{
		return xmpValue;
	}

	public void SetValue(XmpValue newValue)
	{
		xmpValue = newValue;
	}

	public override string GetDictionaryKey()
	{
		return Item().DictionaryKey;
	}

	public override void Redact(MetadataItem item)
	{
		// Replaces the element at the stored index with a new XmpValue built from the item's
		// actual value, so the index must lie within the array. Handlers then receive this object
		// and the item; nothing is raised when none are subscribed.
		XmpValue[] array = GetValue().ToArray();
		array[GetIndex()] = new XmpValue(item.ActualValue);
		handlers?.Invoke(this, item);
	}

	public XmpMetadataItem2(MetadataItem item, XmpValue parentValue, int itemIndex, XmpValue itemValue)
		: base(item, parentValue)
	{
		SetIndex(itemIndex);
		SetValue(itemValue);
	}

	public void AddHandler(MetadataItemHandler handler)
	{
		// Uses a compare-and-swap loop: if another thread changes the field between the read and
		// the swap, the loop retries with the newer delegate, so no concurrent subscription is
		// lost.
		MetadataItemHandler current = handlers;
		MetadataItemHandler previous;
		do
		{
			previous = current;
			MetadataItemHandler value = (MetadataItemHandler)Delegate.Combine(previous, handler);
			current = System.Threading.Interlocked.CompareExchange(ref handlers, value, previous);
		}
		while ((object)current != previous);
	}

	public void RemoveHandler(MetadataItemHandler handler)
	{
		// Uses the same retry loop as AddHandler, removing the handler instead of combining it.
		MetadataItemHandler current = handlers;
		MetadataItemHandler previous;
		do
		{
			previous = current;
			MetadataItemHandler value = (MetadataItemHandler)Delegate.Remove(previous, handler);
			current = System.Threading.Interlocked.CompareExchange(ref handlers, value, previous);
		}
		while ((object)current != previous);
	}
}
