/*
 * Stores the list that StreamUtil.CopyToList builds from the given collection, and rejects a null
 * source. GetItems returns a new CopyToList result instead of the stored list, and ToString puts
 * the items' own text between pooled strings and a closing bracket.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class ListWrapper : CollectionBase2
{
	private readonly IList items;

	public ListWrapper(ICollection source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188455251));
		}
		items = StreamUtil.CopyToList(source);
	}

	public ICollection GetItems()
	{
		return StreamUtil.CopyToList((ICollection)items);
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188455242));
		StringBuilder obj = stringBuilder;
		IList obj2 = items;
		obj.Append(StringPool.Lookup(-188455266) + ((obj2 != null) ? obj2.ToString() : null) + StringPool.Lookup(-187721542));
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}
}
