/*
 * Evaluates to true when the item source's current value equals some element of the collection
 * source's value, otherwise false. Both sources are read again on every evaluation. The condition
 * reports itself as unbound, with no source or target and bool as both its types.
 */
using System;
using System.Collections;

internal sealed class ContainsCondition : IBindingDetails, IBindingInfo
{
	private readonly BindingSource3 collection;
	private readonly BindingSource3 item;

	private ContainsCondition(BindingSource3 collection, BindingSource3 item)
	{
		this.collection = collection;
		this.item = item;
	}

	internal static IBindingDetails Create(BindingSource3 collection, BindingSource3 item)
	{
		return new ContainsCondition(collection, item);
	}

	object IBindingDetails.GetValue()
	{
		object value = item.GetValue();
		foreach (object element in (IEnumerable)collection.GetValue())
		{
			// Static object.Equals, so a null element matches a null item and otherwise the
			// element's own Equals override decides.
			if (Equals(element, value))
				return true;
		}
		return false;
	}

	bool IBindingDetails.HasValue()
	{
		return false;
	}

	Type IBindingInfo.GetSourceType()
	{
		return typeof(bool);
	}

	Type IBindingInfo.GetTargetType()
	{
		return typeof(bool);
	}

	object IBindingInfo.GetSource()
	{
		return null;
	}

	object IBindingInfo.GetTarget()
	{
		return null;
	}

	bool IBindingInfo.IsBound()
	{
		return false;
	}
}
