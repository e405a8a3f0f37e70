/*
 * Wraps a qbn collection of field value sources for a FieldUpdater4. Items are added, removed and
 * found by their exact runtime type. Fields are resolved first through the updater's context and
 * then through the collection.
 */
using System;
using ZenbeMex.Fields;

internal sealed class LayoutObjectStore
{
	private readonly qbn objects;

	[ZenbeMex.XAttr.xzi]
	private readonly FieldUpdater4 updater;

	internal LayoutObjectStore(FieldUpdater4 updater, qbn objects)
	{
		this.updater = updater;
		this.objects = objects;
	}

	internal void Add(IFieldValueSource item)
	{
		objects.dnwz(item);
	}

	internal T GetOrAdd<T>(T item) where T : IFieldValueSource
	{
		// Matching uses the exact runtime type, so an instance of a subclass does not match. When
		// an entry of that type exists, it is returned and the argument is not added.
		IFieldValueSource existing = FindByType(item.GetType());
		if (existing != null)
		{
			return (T)existing;
		}
		objects.dnwz(item);
		return item;
	}

	internal void Remove(IFieldValueSource item)
	{
		objects.dnxa(item);
	}

	internal FieldValueBase ResolveField(Field field)
	{
		// A null context, or a null result from abcm, falls through to the collection.
		if (updater.GetContext() != null)
		{
			FieldValueBase value = updater.GetContext().abcm(field);
			if (value != null)
			{
				return value;
			}
		}
		return objects.dnwz(field);
	}

	internal object AddField(Field field)
	{
		return objects.dnxa(field);
	}

	internal IFieldValueSource FindByType(Type type)
	{
		IFieldValueSource result = null;
		// The loop has no early exit: with duplicates of one type the last one wins, and with no
		// match it returns null.
		foreach (IFieldValueSource item in objects)
		{
			if (item.GetType() == type)
			{
				result = item;
			}
		}
		return result;
	}
}
