/*
 * Wraps two data nodes as a boolean condition that is true when the item node's value equals some
 * element of the collection node's value. Its type info always reports bool.
 */
using System.Collections;

internal sealed class ContainsMatchCondition : ITypedValue, ITypeInfo
{
	private readonly IDataNode collection;

	private readonly IDataNode item;

	private ContainsMatchCondition(IDataNode collection, IDataNode item)
	{
		this.collection = collection;
		this.item = item;
	}

	internal static ITypedValue Create(IDataNode collection, IDataNode item)
	{
		return new ContainsMatchCondition(collection, item);
	}

	object ITypedValue.GetValue()
	{
		object obj = item.GetValue();
		foreach (object element in (IEnumerable)collection.GetValue())
		{
			// object.Equals treats two nulls as equal but compares boxed values strictly by type,
			// so an int 2 item does not match a long 2 element. For example, a collection of 1, 2,
			// 3 with item 2 gives true.
			if (object.Equals(element, obj))
			{
				return true;
			}
		}
		return false;
	}

	bool ITypedValue.HasValue()
	{
		return false;
	}

	System.Type ITypeInfo.GetType()
	{
		return typeof(bool);
	}

	System.Type ITypeInfo.GetBaseType()
	{
		return typeof(bool);
	}

	object ITypeInfo.GetDefault()
	{
		return null;
	}

	object ITypeInfo.GetBoxed()
	{
		return null;
	}

	bool ITypeInfo.IsNullable()
	{
		return false;
	}
}
