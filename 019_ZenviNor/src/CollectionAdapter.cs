/*
 * Adapts ObservableCollection<T> to the collection serializer. When writing, it reports the count
 * and yields the items, treating a null collection as empty with a count of 0. When reading, it
 * fills a List<T> and wraps the filled list in a new ObservableCollection at the end.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
internal sealed class CollectionAdapter<T> : CollectionSerializer2<T, System.Collections.ObjectModel.ObservableCollection<T>>
{
	protected override int GetCount(System.Collections.ObjectModel.ObservableCollection<T> collection)
	{
		if (collection != null)
		{
			return collection.Count;
		}
		return 0;
	}

	protected override System.Collections.Generic.IEnumerable<object> GetItems(System.Collections.ObjectModel.ObservableCollection<T> collection)
	{
		if (collection == null)
		{
			yield break;
		}
		foreach (T item in collection)
		{
			yield return item;
		}
	}

	protected override object CreateCollection(int capacity)
	{
		return new System.Collections.Generic.List<T>(capacity);
	}

	/// <summary>
	/// The object passed in must be the List&lt;T&gt; made by CreateCollection, or the cast throws.
	/// </summary>
	protected override void AddItem(object collection, T item)
	{
		((List<T>)collection).Add(item);
	}

	protected override System.Collections.ObjectModel.ObservableCollection<T> FinishCollection(object collection)
	{
		return new ObservableCollection<T>((System.Collections.Generic.List<T>)collection);
	}
}
