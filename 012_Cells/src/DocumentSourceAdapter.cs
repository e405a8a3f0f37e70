/*
 * Wraps a TypedValue2, building a DateRange from its Type() and serving its Value() as the base
 * class's active source.
 */
using System;

internal sealed class DocumentSourceAdapter : ResourceAccessorBase
{
	private TypedValue2 item;

	public DocumentSourceAdapter(TypedValue2 a)
	{
		this.item = a;
	}

	public DateRange CreateRoot()
	{
		return new DateRange(this.item.Type());
	}

	public AlertData GetSource()
	{
		return this.item.Value();
	}

	protected override AlertData GetActiveSource()
	{
		return this.GetSource();
	}
}
