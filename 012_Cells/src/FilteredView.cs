using System.Collections;

/// <summary>
/// Stores a copy of a collection and returns the items that pass a filter.
/// </summary>
internal sealed class FilteredView : Command
{
	/// <summary>
	/// Collection backing this view.
	/// </summary>
	ICollection _data;

	internal FilteredView(ICollection list)
	{
		// A copy is taken so later changes to the passed collection do not reach this view.
		this._data = StreamUtil.CopyToList(list);
	}

	/// <summary>
	/// Returns the items of the view that match the filter,
	/// or a copy of all items if no filter is given.
	/// </summary>
	public ICollection Filter(IItemFilter filter)
	{
		object item;
		if (filter == null)
		{
			// Even without a filter a fresh copy is returned, so callers may change the result
			// freely.
			return StreamUtil.CopyToList(_data);
		}
		IList list = StreamUtil.CreateArrayList();

		foreach (object element in _data)
		{
			item = element;

			if (!filter.Matches(item))
			{
				continue;
			}

			// Add to list
			list.Add(item);
		}
		return list;
	}
}
