/*
 * Yields the number of items in the enumerable that a source node produces, counting only items
 * for which the condition is true when one is given. The condition is resolved once at creation,
 * each item is placed into its first step before its source is evaluated, and that step is cleared
 * after the loop.
 */
using System;
using System.Collections;

/// <summary>
/// Counts the items of a collection, optionally only those that match a condition.
/// </summary>
internal sealed class FilteredCollection : IObjectHolder, ExpressionTarget
{
	private readonly ResolvableNode source;
	private readonly ResultBundle condition;

	private FilteredCollection(ResolvableNode source, ResultBundle condition)
	{
		this.source = source;
		this.condition = condition;
	}

	internal static IObjectHolder Create(ResolvableNode source)
	{
		return Create(source, null);
	}

	internal static IObjectHolder Create(ResolvableNode source, ResolvableNode condition)
	{
		ResultBundle bundle = null;
		if (condition != null)
		{
			bundle = FieldAccessors.GetValidField(condition);
			if (bundle == null)
			{
				// A condition that can't be resolved yields no holder at all, rather than one that
				// counts everything.
				return null;
			}
		}

		return new FilteredCollection(source, bundle);
	}

	object IObjectHolder.Object()
	{
		IEnumerable items = (IEnumerable)source.Object();
		if (condition == null)
		{
			// Without a condition, an ICollection's Count is used directly and no enumeration
			// takes place; other enumerables fall through to the loop.
			ICollection collection = items as ICollection;
			if (collection != null)
			{
				return collection.Count;
			}
		}

		int count = 0;
		foreach (object item in items)
		{
			if (condition != null)
			{
				condition.Steps()[0].SetCurrent(item);
				if (!(bool)condition.Source().Object())
				{
					continue;
				}
			}
			count++;
		}

		if (condition != null)
		{
			condition.Steps()[0].ClearCurrent();
		}

		return count;
	}

	Type ExpressionTarget.GetResultType()
	{
		return typeof(int);
	}

	object ExpressionTarget.GetConstantValue()
	{
		return null;
	}

	object ExpressionTarget.GetDefaultValue()
	{
		return null;
	}

	bool ExpressionTarget.IsValid()
	{
		return false;
	}
}
